/*
 * Sends hits through a Google Analytics tracker made for the fixed tracking ID. Each instance,
 * including each one that Instance returns, builds its own tracker from the context's
 * GoogleAnalytics singleton. Events carry a category, an action and a label. A screen view first
 * sets the tracker's screen name, which then stays on the tracker for its later hits.
 */
using Android.Content;
using Android.Gms.Analytics;

namespace Gecko.FenraVel.Droid.Infrastructure.Services
{
    /// <summary>
    /// Sends events and screen views to Google Analytics; AbstractBaseActivity dispatches them on
    /// pause.
    /// </summary>
    public class AnalyticsService
    {
        private const string TrackingId = "UA-00000000-1";
        private readonly Tracker tracker;

        public AnalyticsService(Context context)
        {
            tracker = GoogleAnalytics.GetInstance(context).NewTracker(TrackingId);
        }

        public static AnalyticsService Instance(Context context)
        {
            return new AnalyticsService(context);
        }

        public void TrackEvent(string category, string action, string label)
        {
            tracker.Send(new HitBuilders.EventBuilder().SetCategory(category).SetAction(action).SetLabel(label).Build());
        }

        public void TrackScreen(string name)
        {
            tracker.SetScreenName(name);
            tracker.Send(new HitBuilders.ScreenViewBuilder().Build());
        }
    }
}
