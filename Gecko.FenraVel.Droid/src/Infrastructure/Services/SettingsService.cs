using Android.Content;
using Android.Preferences;

namespace Gecko.FenraVel.Droid.Infrastructure.Services
{
    /// <summary>
    /// The user's settings in the default shared preferences; IsBillingInitialized lives only as
    /// long as the process.
    /// </summary>
    public class SettingsService
    {
        private readonly ISharedPreferences preferences;

        public SettingsService(Context context)
        {
            preferences = PreferenceManager.GetDefaultSharedPreferences(context);
        }

        public static bool IsBillingInitialized { get; set; }

        /// <summary>
        /// "en" or "pl"; ChaptersListActivity listens for this key.
        /// </summary>
        public string Language
        {
            get { return preferences.GetString("CurrentLanguage", null); }
            set { preferences.Edit().PutString("CurrentLanguage", value).Apply(); }
        }

        public bool IsPremium
        {
            get { return preferences.GetBoolean("IsPremium", false); }
            set { preferences.Edit().PutBoolean("IsPremium", value).Apply(); }
        }

        public bool IsFancyList => preferences.GetBoolean("IsFancyList", false);

        public bool IsFancyDetails => preferences.GetBoolean("IsFancyDetails", false);

        public static SettingsService GetInstance(Context context)
        {
            return new SettingsService(context);
        }
    }
}
