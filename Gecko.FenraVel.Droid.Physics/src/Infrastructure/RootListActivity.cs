/*
 * Makes the chapters list the app's start screen; the empty body adds nothing to it.
 */
using Android.App;

namespace Gecko.FenraVel.Droid.Physics.Infrastructure
{
    /// <summary>
    /// MainLauncher opens this activity from the launcher icon, and the theme drops the action bar.
    /// </summary>
    [Activity(Label = "@string/application_name",
        MainLauncher = true,
        Icon = "@drawable/ic_application",
        Theme = "@android:style/Theme.Holo.Light.NoActionBar")]
    public class RootListActivity : Presentation.Activities.ChaptersListActivity
    {
        
    }
}
