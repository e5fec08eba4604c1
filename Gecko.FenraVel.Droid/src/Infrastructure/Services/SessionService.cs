/*
 * Keeps two counters in the default shared preferences and reads them fresh on every access, so
 * separate instances share the same counts; a missing key counts as zero.
 */
using Android.Content;
using Android.Preferences;

namespace Gecko.FenraVel.Droid.Infrastructure.Services
{
    /// <summary>
    /// Counts the starts of the list screen and the chapters read, kept in the preferences.
    /// </summary>
    public class SessionService
    {
        private readonly ISharedPreferences preferences;

        private SessionService(Context context)
        {
            preferences = PreferenceManager.GetDefaultSharedPreferences(context);
        }

        public int Sessions => preferences.GetInt("Sessions", 0);

        public int ChapterViews => preferences.GetInt("ChapterViews", 0);

        public static SessionService GetInstance(Context context)
        {
            return new SessionService(context);
        }

        public void IncrementSessions()
        {
            // Reads the current count and writes it plus one, so on an empty store the first call
            // saves Sessions as 1.
            preferences.Edit().PutInt("Sessions", Sessions + 1).Apply();
        }

        public void IncrementChapterViews()
        {
            preferences.Edit().PutInt("ChapterViews", ChapterViews + 1).Apply();
        }
    }
}
