/*
 * Hosts the product list screen. On creation it places a ProductsFragment into the frame_main
 * container, and on each resume it records a "Products" screen view. It also passes activity
 * results on to the in-app billing plugin so that purchase flows started from this screen can
 * finish.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Gecko.FenraVel.Droid.Presentation.Fragments;
using Plugin.InAppBilling;
using Gecko.FenraVel.Droid.Infrastructure.Services;

namespace Gecko.FenraVel.Droid.Presentation.Activities
{
    [Activity(Label = "ProductsActivity", Theme = "@android:style/Theme.Holo.Light.NoActionBar")]
    public class ProductsActivity : AbstractNavigationActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            InitializeContent();
        }

        protected override void OnResume()
        {
            base.OnResume();
            InitializeAnalytics();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Every result, whatever its request code, is forwarded to the billing plugin after
            // the base handling.
            InAppBillingImplementation.HandleActivityResult(requestCode, resultCode, data);
        }

        protected override int GetSetContentViewId()
        {
            return Resource.Layout.ProductsActivity;
        }

        private void InitializeAnalytics()
        {
            var analyticsService = new AnalyticsService(this);
            analyticsService.TrackScreen("Products");
        }

        private void InitializeContent()
        {
            var fragment = new ProductsFragment();
            // Replace rather than Add means a recreated activity swaps the fragment restored in
            // frame_main instead of stacking a second one on top of it.
            FragmentManager.BeginTransaction().Replace(Resource.Id.frame_main, fragment).Commit();
        }
    }
}
