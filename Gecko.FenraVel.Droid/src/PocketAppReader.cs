/*
 * Loads the app list from the raw resource "tables_apps" in the running package. The JSON text
 * goes through the inherited Deserialize into a PocketAppContainer, whose Elements are returned.
 */
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Gecko.FenraVel.Core.Entities;
using Gecko.FenraVel.Data.Containers;
using Gecko.FenraVel.Data.Contracts;

namespace Gecko.FenraVel.Droid 
{
	public class PocketAppReader : AbstractAndroidReader, IPocketAppReader 
	{
		readonly Context context;

		public PocketAppReader(Context context)
		{
			this.context = context;
		}

		public IEnumerable<PocketApp> ReadAll()
		{
			var resourceIdentifier = context.Resources.GetIdentifier("tables_apps", "raw", context.PackageName);
			// GetIdentifier returns 0 when the resource is absent, so an empty list is returned
			// and OpenRawResource is never called.
			if (resourceIdentifier == 0)
				return new List<PocketApp>();
				
			using (Stream raw = context.Resources.OpenRawResource(resourceIdentifier)) 
			{
				using (StreamReader streamReader = new StreamReader(raw)) 
				{
					string content = streamReader.ReadToEnd();
					var container = Deserialize<PocketAppContainer>(content);
					return container.Elements;
				}
			}
		}
	}
}
