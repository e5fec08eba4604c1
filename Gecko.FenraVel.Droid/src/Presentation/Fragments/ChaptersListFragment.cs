/*
 * Shows the chapters as a vertical RecyclerView list and reacts to taps. A chapter opens
 * ElementsActivity, and an app entry opens the app if it is installed or its store page if not.
 * Each time the fragment starts, it counts a session and lets the rating dialog service show its
 * dialog. It checks billing status once per process through a static flag on SettingsService.
 * Billing failures are logged as handled exceptions and do not stop the screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Gecko.FenraVel.Droid.Infrastructure.Facades;
using Gecko.FenraVel.Droid.Infrastructure.Services;
using Gecko.FenraVel.Droid.Presentation.Adapters;
using Gecko.FenraVel.Contracts.Models;
using Gecko.FenraVel.Data.Services;
using Gecko.FenraVel.InAppBilling.Services;
using System;
using System.Threading.Tasks;

namespace Gecko.FenraVel.Droid.Presentation.Fragments
{
    public class ChaptersListFragment : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passing false keeps the inflated view detached; the fragment manager adds the
            // returned view to the container itself.
            var view = inflater.Inflate(Resource.Layout.ChaptersListFragment, container, false);

            var layoutManager = new LinearLayoutManager(this.Activity);
            // Items are loaded synchronously each time the view is created.
            var chapters = new ChapterFacade(this.Activity).GetChapterItems();
            var chaptersAdapter = new ChaptersListAdapter(this.Activity, chapters, Resource.Layout.ChaptersListItem);
            chaptersAdapter.OnItemClick += this.HandleClick;

            var recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            recyclerView.SetLayoutManager(layoutManager);
            recyclerView.SetAdapter(chaptersAdapter);

            return view;
        }

        /// <summary>
        /// The override must return void, so the billing work goes on after OnStart has already
        /// returned to the framework.
        /// </summary>
        public override async void OnStart()
        {
            base.OnStart();

            await this.InitializeServices();
        }

        private void HandleClick(View view, ChapterListItem item)
        {
            // An item that is neither a chapter nor an app does nothing when tapped.
            if (item.IsChapter)
            {
                var intent = new Intent(this.Activity, typeof(ElementsActivity));
                intent.PutExtra("ChapterSource", item.Source);
                intent.PutExtra("ChapterTitle", item.Title);
                this.StartActivity(intent);
            }
            else if (item.IsApp)
            {
                if (PackageService.IsInstalled(this.Activity, item.Source))
                {
                    PackageService.OpenApp(this.Activity, item.Source);
                }
                else
                {
                    PackageService.OpenAppOnMarket(this.Activity, item.Source, item.Data, "list");
                }
            }
        }

        private async Task InitializeServices()
        {
            // Runs on every start, including returns from ElementsActivity, so the session count
            // grows with each return to this screen.
            SessionService.GetInstance(this.Activity).IncrementSessions();

            RatingDialogService.GetInstance(this.Activity).ShowDialog();

            // Only the billing steps are inside this try; the session and dialog calls above are
            // not covered by it.
            try
            {
                // Because the flag is static, the billing query runs at most once per process
                // after a success; a failure leaves the flag false, so the next start tries again.
                if (SettingsService.IsBillingInitialized == false)
                {
                    var configuration = await new BillingConfigurationService(this.Activity).GetConfiguration();
                    var billingService = new BillingService(configuration);
                    var billingStatus = await billingService.GetStatus();

                    // Only a confirmed premium status sets IsPremium; a false or unknown status
                    // leaves the stored value unchanged.
                    if (billingStatus.IsPremium.HasValue)
                    {
                        if (billingStatus.IsPremium.Value)
                        {
                            SettingsService.GetInstance(this.Activity).IsPremium = true;
                        }
                    }

                    SettingsService.IsBillingInitialized = true;
                }
            }
            catch (Exception exception)
            {
                // true marks the exception as handled in the message header, because the screen
                // keeps running.
                var message = ExceptionFormatterService.FormatMessage(exception, true);
                var messageService = MessageService.Instance(this.Activity);
                messageService.LogException(message);
            }
        }
    }
}
