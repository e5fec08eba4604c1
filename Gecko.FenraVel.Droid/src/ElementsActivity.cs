/*
 * Shows one chapter; the base class's OnCreate sets the layout from GetSetContentViewId, so
 * frame_main exists before the fragment goes in.
 */
using Android.App;
using Android.OS;
using Gecko.FenraVel.Droid.Infrastructure.Fragments;
using Gecko.FenraVel.Droid.Presentation.Activities;

namespace Gecko.FenraVel.Droid
{
	/// <summary>
	/// Shows one chapter; the list's extras ChapterSource and ChapterTitle become the fragment's
	/// Arguments.
	/// </summary>
	[Activity(Label = "ElementsActivity", Theme = "@android:style/Theme.Holo.Light.NoActionBar")]
	public class ElementsActivity : AbstractNavigationActivity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// The intent's extras are handed over unchanged, so any key the list screen puts on
			// the intent reaches the fragment.
			var fragment = new ElementFragment { Arguments = Intent.Extras };
			FragmentManager.BeginTransaction().Replace(Resource.Id.frame_main, fragment).Commit();
		}

		protected override int GetSetContentViewId()
		{
			return Resource.Layout.ElementsActivity;
		}
	}
}
