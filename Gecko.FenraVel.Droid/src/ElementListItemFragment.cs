/*
 * Shows one element as a card with a plain title and a body rendered in a web view. The layout is
 * picked from a settings flag, and the title and body come from the fragment's arguments. The card
 * stays hidden until the web view reports that its page has loaded. It then fades in and calls the
 * OnLoaded callback. The web view is destroyed when the fragment's view is torn down.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Gecko.FenraVel.Droid.Infrastructure.Services;

namespace Gecko.FenraVel.Droid 
{
	public class ElementListItemFragment : Fragment 
	{
		ViewGroup viewCard;
		TextView viewText;
		ExtendedWebView viewContent;

		/// <summary>
		/// Called after the card has been made visible; when null, nothing is notified.
		/// </summary>
		public Action OnLoaded { get; set; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view        = inflater.Inflate(GetItemLayout(), container, false);
			var title       = Arguments.GetString("ElementTitle");
			var body        = Arguments.GetString("ElementBody");
			var wrappedBody = ElementListContentWrapper.GetWrappedContent(body);

			viewCard    = view.FindViewById<ViewGroup>(Resource.Id.card_view);
			viewText    = view.FindViewById<TextView>(Resource.Id.element_title);
			viewContent = view.FindViewById<ExtendedWebView>(Resource.Id.element_body);

			// Hidden until HandleOnPageLoaded runs, so the title does not show beside an empty
			// body.
			viewCard.Visibility  = ViewStates.Gone;
			viewText.Text        = title;
			viewContent.LoadContent(wrappedBody);
			viewContent.OnPageLoaded += HandleOnPageLoaded;

			return view;
		}

		public override void OnDestroyView()
		{
			// The field stays null if OnCreateView never ran for this fragment.
			if (viewContent != null)
				viewContent.Destroy();
			
			base.OnDestroyView();
		}

		int GetItemLayout()
		{
			var settingsService = new SettingsService(Activity);

			if (settingsService.IsFancyDetails)
				return Resource.Layout.fragment_element_list_item_fancy;

			return Resource.Layout.fragment_element_list_item_flat;
		}

		void HandleOnPageLoaded()
		{
			viewCard.Visibility = ViewStates.Visible;

			// Fades the card from fully transparent to opaque over 500 ms, starting 200 ms after
			// StartAnimation.
			var anim = new AlphaAnimation(0, 1);
			anim.Duration = 500;
			anim.StartOffset = 200;
			viewCard.StartAnimation(anim);

			if (OnLoaded != null)
				OnLoaded();
		}
	}
}
