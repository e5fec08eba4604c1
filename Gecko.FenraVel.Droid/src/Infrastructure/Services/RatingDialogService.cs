/*
 * Shows a rate-the-app dialog once SessionService has counted enough sessions and chapter views,
 * unless a stored answered flag is set. Either button sets the flag, and after that every
 * ShowDialog returns at once; the rate button also opens the app's own store page. Closing the
 * dialog without a button leaves the flag unset, so a later call asks again.
 */
using Android.App;
using Android.Content;
using Android.Preferences;

namespace Gecko.FenraVel.Droid.Infrastructure.Services
{
    /// <summary>
    /// Asks the user to rate the app once enough sessions and chapters have been counted, until
    /// the question is answered either way.
    /// </summary>
    public class RatingDialogService
    {
        private const int SessionsBeforeAsking = 3;
        private const int ChapterViewsBeforeAsking = 2;
        private readonly Context context;
        private readonly ISharedPreferences preferences;

        private RatingDialogService(Context context)
        {
            this.context = context;
            preferences = PreferenceManager.GetDefaultSharedPreferences(context);
        }

        public static RatingDialogService GetInstance(Context context)
        {
            return new RatingDialogService(context);
        }

        public void ShowDialog()
        {
            var sessionService = SessionService.GetInstance(context);
            // All three checks must pass: at 3 sessions and 1 chapter view nothing shows, while at
            // 3 and 2 the dialog appears.
            if (preferences.GetBoolean("IsRatingAnswered", false)
                || sessionService.Sessions < SessionsBeforeAsking
                || sessionService.ChapterViews < ChapterViewsBeforeAsking)
            {
                return;
            }

            new AlertDialog.Builder(context)
                .SetTitle(Resource.String.rating_title)
                .SetMessage(Resource.String.rating_message)
                .SetPositiveButton(Resource.String.rating_rate, (sender, e) =>
                {
                    SetAnswered();
                    // OpenAppOnMarket escapes utm_source=dialog&utm_campaign=rating and puts it in
                    // the referrer of the market URL.
                    PackageService.OpenAppOnMarket(context, context.PackageName, "utm_campaign=rating", "dialog");
                })
                .SetNegativeButton(Resource.String.rating_never, (sender, e) => SetAnswered())
                .Show();
        }

        private void SetAnswered()
        {
            preferences.Edit().PutBoolean("IsRatingAnswered", true).Apply();
        }
    }
}
