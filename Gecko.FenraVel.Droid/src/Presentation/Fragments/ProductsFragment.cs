/*
 * Loads the purchasable products and lets the user buy one. On each start it shows a spinner,
 * reads the billing configuration, fetches the products and binds them to a RecyclerView; if any
 * step throws, it hides the spinner and shows an error text instead. Tapping a product starts a
 * purchase, and a non-null result marks the user premium. Analytics events record the attempt and
 * its outcome, and exceptions are logged rather than shown.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using Gecko.FenraVel.Data.Services;
using System.Threading.Tasks;
using Gecko.FenraVel.Contracts.Models;
using Gecko.FenraVel.InAppBilling.Services;
using Gecko.FenraVel.Droid.Presentation.Adapters;
using Gecko.FenraVel.Droid.Infrastructure.Services;

namespace Gecko.FenraVel.Droid.Presentation.Fragments
{
    public class ProductsFragment : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.ProductsFragment, container, false);
        }

        /// <summary>
        /// async void is required for the override. Because every start calls InitializeContent,
        /// products are fetched again each time the fragment becomes visible.
        /// </summary>
        public override async void OnStart()
        {
            base.OnStart();

            await InitializeContent();
        }

        private async Task InitializeContent()
        {
            // View is already set here because OnCreateView has run before OnStart.
            var progressBar = View.FindViewById<ProgressBar>(Resource.Id.progressBar);
            var errorText = View.FindViewById<TextView>(Resource.Id.purchasesError);
            progressBar.Visibility = ViewStates.Visible;

            try
            {
                var service = new BillingConfigurationService(Activity);
                var configuration = await service.GetConfiguration();

                var products = await new BillingService(configuration).GetProducts();
                var adapter = new ProductsAdapter(Activity, products, Resource.Layout.ProductsItem);
                // The async lambda acts as a fire-and-forget handler, and OnPurchaseClick catches
                // its own exceptions.
                adapter.OnItemClick += async (view, item) => await OnPurchaseClick(item);
                var layoutManager = new LinearLayoutManager(Activity);

                var recyclerView = View.FindViewById<RecyclerView>(Resource.Id.recyclerView);
                // The list is only made visible after products load, and the spinner is hidden
                // only once it is bound.
                recyclerView.Visibility = ViewStates.Visible;
                recyclerView.SetLayoutManager(layoutManager);
                recyclerView.SetAdapter(adapter);
                progressBar.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                progressBar.Visibility = ViewStates.Gone;
                errorText.Visibility = ViewStates.Visible;
                var exceptionMessage = ExceptionFormatterService.FormatMessage(ex, true);
                var messageService = new MessageService(Activity);
                messageService.LogException(exceptionMessage);
            }
        }

        private async Task OnPurchaseClick(BillingProduct item)
        {
            try
            {
                AnalyticsService.Instance(Activity).TrackEvent("Statistic", "Purchases", "Purchase Attempt");
                var service = new BillingConfigurationService(Activity);
                var configuration = await service.GetConfiguration();

                var result = await new BillingService(configuration).Purchase(item.ProductId);
                // Any non-null result counts as success. A null result leaves the premium flag
                // unchanged and records "Purchase Failed".
                if (result != null)
                {
                    SettingsService.GetInstance(Activity).IsPremium = true;
                    AnalyticsService.Instance(Activity).TrackEvent("Statistic", "Purchases", "Purchase Success");
                    return;
                }

                AnalyticsService.Instance(Activity).TrackEvent("Statistic", "Purchases", "Purchase Failed");
            }
            catch (Exception ex)
            {
                // Recorded as "Purchase Error", separate from "Purchase Failed", so thrown
                // exceptions can be told apart from purchases that returned no result.
                AnalyticsService.Instance(Activity).TrackEvent("Statistic", "Purchases", "Purchase Error");
                var exceptionMessage = ExceptionFormatterService.FormatMessage(ex, true);
                var messageService = new MessageService(Activity);
                messageService.LogException(exceptionMessage);
            }
        }
    }
}
