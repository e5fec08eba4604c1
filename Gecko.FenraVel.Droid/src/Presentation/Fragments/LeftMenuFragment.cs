using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Gecko.FenraVel.Droid.Infrastructure.Services;
using Gecko.FenraVel.Droid.Presentation.Activities;

namespace Gecko.FenraVel.Droid.Presentation.Fragments
{
    /// <summary>
    /// The drawer menu: the products screen, and the app language, which the list screen picks up
    /// through the "CurrentLanguage" preference.
    /// </summary>
    public class LeftMenuFragment : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.LeftMenuFragment, container, false);

            view.FindViewById<TextView>(Resource.Id.menu_products).Click += (sender, e) => StartActivity(new Intent(Activity, typeof(ProductsActivity)));
            view.FindViewById<TextView>(Resource.Id.menu_english).Click += (sender, e) => SettingsService.GetInstance(Activity).Language = "en";
            view.FindViewById<TextView>(Resource.Id.menu_polish).Click += (sender, e) => SettingsService.GetInstance(Activity).Language = "pl";

            return view;
        }
    }
}
