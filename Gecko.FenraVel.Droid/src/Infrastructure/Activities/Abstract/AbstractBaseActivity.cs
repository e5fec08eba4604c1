/*
 * Base activity that sets the app's saved language when it is created, colors the status bar on
 * each resume, and sends locally queued analytics hits on each pause. Derived activities get all
 * three as long as their lifecycle overrides call the base methods.
 */
using Android.App;
using Android.Gms.Analytics;
using Android.OS;
using Android.Views;
using Gecko.FenraVel.Droid.Infrastructure.Services;

namespace Gecko.FenraVel.Droid.Infrastructure.Activities.Abstract
{
    public abstract class AbstractBaseActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Runs right after base.OnCreate, so any resources a derived activity loads after its
            // own base call already use the updated locale.
            InitializeLocale();
        }

        protected override void OnResume()
        {
            base.OnResume();
            InitializeStatusBarColor();
        }

        protected override void OnPause()
        {
            GoogleAnalytics.GetInstance(this).DispatchLocalHits();
            base.OnPause();
        }

        private void InitializeStatusBarColor()
        {
            // Status bar coloring needs API 21, so older devices keep the theme default. From API
            // 23 GetColor takes the theme, and below that the one-argument overload is used.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    Window.SetStatusBarColor(Resources.GetColor(Resource.Color.actionbar_secondary, Theme));
                }
                else
                {
                    Window.SetStatusBarColor(Resources.GetColor(Resource.Color.actionbar_secondary));
                }
            }
        }

        private void InitializeLocale()
        {
            var localizationService = new LocalizationService(this);
            localizationService.UpdateLocale();
        }
    }
}
