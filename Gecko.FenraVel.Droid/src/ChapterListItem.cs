namespace Gecko.FenraVel.Droid
{
	/// <summary>
	/// One row of the chapters list: a chapter (IsChapter) or a companion app (IsApp, Data holding
	/// its referrer).
	/// </summary>
	public class ChapterListItem
	{
		public string Icon { get; set; }
		public string Title { get; set; }
		public string Source { get; set; }
		public string Description { get; set; }
		public string Data { get; set; }
		public bool IsChapter { get; set; }
		public bool IsApp { get; set; }
	}
}
