/*
 * Shows the chapter list in a RecyclerView and reacts to taps by opening a chapter's elements
 * screen or by launching a linked app, or opening its store page if it is not installed. Items are
 * loaded synchronously from ChapterFacade each time the view is created, and the row layout
 * depends on the fancy-list setting. On each start the fragment counts a session and asks the
 * rating service to show its dialog. While the static IsBillingInitialized flag is false, it also
 * queries billing for premium status, and any failure there is only logged.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Gecko.FenraVel.Contracts.Models;
using Gecko.FenraVel.Data.Services;
using Gecko.FenraVel.Droid.Infrastructure.Facades;
using Gecko.FenraVel.Droid.Infrastructure.Services;
using Gecko.FenraVel.InAppBilling.Services;

namespace Gecko.FenraVel.Droid.Infrastructure.Fragments
{
    public class ChapterListFragment : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_chapter_list, container, false);

            var layoutManager = new LinearLayoutManager(Activity);

            var facade = new ChapterFacade(Activity);
            var items = facade.GetChapterItems();
            var adapter = new Presentation.Adapters.ChaptersListAdapter(Activity, items, GetItemLayout());
            // Taps reach HandleClick through the adapter's event with the tapped view and its
            // ChapterListItem.
            adapter.OnItemClick += HandleClick;

            var recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            recyclerView.SetLayoutManager(layoutManager);
            recyclerView.SetAdapter(adapter);

            return view;
        }

        /// <summary>
        /// async void is required because lifecycle overrides cannot return Task. base.OnStart runs
        /// before the first await, and InitializeServices catches billing errors itself.
        /// </summary>
        public override async void OnStart()
        {
            base.OnStart();

            await InitializeServices();
        }

        private int GetItemLayout()
        {
            var settingsService = new SettingsService(Activity);
            // The layout is chosen when the view is created, so a changed setting only shows the
            // next time the view is created.
            if (settingsService.IsFancyList)
            {
                return Resource.Layout.item_chapter_list_fancy;
            }

            return Resource.Layout.item_chapter_list_flat;
        }

        private void HandleClick(View view, ChapterListItem item)
        {
            // The chapter and app checks are independent: an item with both flags triggers both
            // actions, and one with neither does nothing.
            if (item.IsChapter)
            {
                var intent = new Intent(Activity, typeof(ElementsActivity));
                // ElementFragment reads these same two keys, "ChapterSource" and "ChapterTitle",
                // from its arguments, so the names must match.
                intent.PutExtra("ChapterSource", item.Source);
                intent.PutExtra("ChapterTitle", item.Title);
                StartActivity(intent);
            }

            if (item.IsApp)
            {
                if (PackageService.IsInstalled(Activity, item.Source))
                {
                    PackageService.OpenApp(Activity, item.Source);
                }
                else
                {
                    PackageService.OpenAppOnMarket(Activity, item.Source, item.Data, "list");
                }
            }
        }

        private async Task InitializeServices()
        {
            SessionService.GetInstance(Activity).IncrementSessions();
            RatingDialogService.GetInstance(Activity).ShowDialog();

            try
            {
                if (!SettingsService.IsBillingInitialized)
                {
                    var service = new BillingConfigurationService(Activity);
                    var configuration = await service.GetConfiguration();

                    var billingStatus = await new BillingService(configuration).GetStatus();
                    // A null IsPremium means the status is unknown. Only a definite true sets
                    // premium, and false never clears a premium flag that is already stored.
                    if (billingStatus.IsPremium.HasValue)
                    {
                        if (billingStatus.IsPremium.Value)
                        {
                            SettingsService.GetInstance(Activity).IsPremium = true;
                        }
                    }

                    // Set only after the status query finishes without throwing. If anything above
                    // throws, the flag stays false and the check runs again on the next start.
                    SettingsService.IsBillingInitialized = true;
                }
            }
            catch (Exception ex)
            {
                var exceptionMessage = ExceptionFormatterService.FormatMessage(ex, true);
                MessageService.Instance(Activity).LogException(exceptionMessage);
            }
        }
    }
}
