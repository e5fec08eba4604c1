using Android.OS;
using Gecko.FenraVel.Droid.Infrastructure.Activities.Abstract;

namespace Gecko.FenraVel.Droid.Presentation.Activities
{
    /// <summary>
    /// Base of the screens opened from the list or the menu: the content view comes from the subclass.
    /// </summary>
    public abstract class AbstractNavigationActivity : AbstractBaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(GetSetContentViewId());
        }

        protected abstract int GetSetContentViewId();
    }
}
