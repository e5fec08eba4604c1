/*
 * Keeps the app's UI language in line with the language stored in settings. On first use it fills
 * that setting from the device language, keeping Polish and mapping every other language to
 * English. Whenever the stored language differs from the device language, it overrides the
 * resource configuration.
 */
using Android.Content;
using Android.Content.Res;
using Java.Util;

namespace Gecko.FenraVel.Droid.Infrastructure.Services
{
    public class LocalizationService
    {
        private readonly Context context;

        public LocalizationService(Context context)
        {
            this.context = context;
        }

        public void UpdateLocale()
        {
            var deviceLanguage = context.Resources.Configuration.Locale.Language;

            var settingsService = SettingsService.GetInstance(context);
            // A device language of "de" with no stored value stores "en", while "pl" stores "pl".
            // After that the stored value is never changed here.
            if (string.IsNullOrEmpty(settingsService.Language))
            {
                switch (deviceLanguage)
                {
                    case "en":
                        settingsService.Language = "en";
                        break;
                    case "pl":
                        settingsService.Language = "pl";
                        break;
                    default:
                        settingsService.Language = "en";
                        break;
                }
            }

            var appLanguage = settingsService.Language;
            // Compared with the device language read at the start. When they match, resources are
            // left untouched.
            if (deviceLanguage != appLanguage)
            {
                UpdateConfiguration(appLanguage);
            }
        }

        public string GetSettingsLanguage()
        {
            return SettingsService.GetInstance(context).Language;
        }

        private void UpdateConfiguration(string language)
        {
            var locale = new Locale(language);
            // Also changes the process-wide default locale, so locale-dependent formatting follows
            // the app language as well.
            Locale.Default = locale;

            var configuration = new Configuration { Locale = locale };
            context.Resources.UpdateConfiguration(configuration, context.Resources.DisplayMetrics);
        }
    }
}
