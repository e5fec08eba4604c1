using System.Collections.Generic;
using System.Text;

namespace Gecko.FenraVel.Droid
{
	/// <summary>
	/// Wraps element bodies into one HTML page for the web views.
	/// </summary>
	public static class ElementListContentWrapper
	{
		/// <summary>
		/// Each title as a heading followed by its body, in list order.
		/// </summary>
		public static string GetWrappedContent(List<string> titles, List<string> bodies)
		{
			var content = new StringBuilder();
			for (var i = 0; i < titles.Count; i++)
			{
				content.AppendFormat("<h2>{0}</h2>{1}", titles[i], bodies[i]);
			}

			return GetWrappedContent(content.ToString());
		}

		public static string GetWrappedContent(string body)
		{
			return "<html><head><meta charset=\"utf-8\"/></head><body>" + body + "</body></html>";
		}
	}
}
