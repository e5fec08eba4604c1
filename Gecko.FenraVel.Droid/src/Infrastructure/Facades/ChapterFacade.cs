/*
 * Builds the single list behind the chapter screen by fetching chapters and apps from their
 * services and mapping both to ChapterListItem. A flag on each item marks which kind it came from.
 */
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Gecko.FenraVel.Contracts.Models;
using Gecko.FenraVel.Data.Services;

namespace Gecko.FenraVel.Droid.Infrastructure.Facades
{
	public class ChapterFacade
	{
		readonly Activity activity;

		public ChapterFacade(Activity activity)
		{
			this.activity = activity;
		}

		public IEnumerable<ChapterListItem> GetChapterItems()
		{
			var chapterService = new PocketChapterService(activity);
			var chapters       = chapterService.GetAll();

			var appService = new PocketAppService(activity);
			var apps       = appService.GetAll();

			// Chapters come first and apps after them, each keeping the order its service
			// returned.
			var list = new List<ChapterListItem>();
			list.AddRange(chapters.Select(Convert).ToList());
			list.AddRange(apps.Select(Convert).ToList());

			return list;
		}

		ChapterListItem Convert(PocketChapter item)
		{
			return new ChapterListItem
			{
				Icon        = item.Icon,
				Title       = item.Title,
				Source      = item.Source,
				Description = item.Description,
				IsChapter   = true
			};
		}

		/// <summary>
		/// Only app items fill Data, with the app's Referrer.
		/// </summary>
		ChapterListItem Convert(PocketApp item)
		{
			return new ChapterListItem
			{
				Icon        = item.Icon,
				Title       = item.Title,
				Source      = item.Source,
				Description = item.Description,
				Data        = item.Referrer,
				IsApp       = true
			};
		}
	}
}
