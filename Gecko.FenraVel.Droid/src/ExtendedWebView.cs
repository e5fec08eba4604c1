using System;
using Android.Content;
using Android.Util;
using Android.Webkit;

namespace Gecko.FenraVel.Droid
{
	/// <summary>
	/// A WebView made from a layout that loads HTML text and tells when the page has finished.
	/// </summary>
	public class ExtendedWebView : WebView
	{
		public event Action OnPageLoaded;

		public ExtendedWebView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			SetWebViewClient(new PageClient());
		}

		public void LoadContent(string content)
		{
			LoadDataWithBaseURL(null, content, "text/html", "utf-8", null);
		}

		class PageClient : WebViewClient
		{
			public override void OnPageFinished(WebView view, string url)
			{
				base.OnPageFinished(view, url);

				((ExtendedWebView)view).OnPageLoaded?.Invoke();
			}
		}
	}
}
