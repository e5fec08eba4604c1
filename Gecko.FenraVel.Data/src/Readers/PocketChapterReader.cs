/*
 * Reads the PocketChapter list from the raw resource "tables_index". The text is deserialized as a
 * Container, and its Elements array is returned unfiltered.
 */
using Android.Content;
using Gecko.FenraVel.Data.Infrastructure;
using Gecko.FenraVel.Contracts.Models;
using System.IO;

namespace Gecko.FenraVel.Data.Readers
{
    internal class PocketChapterReader : AbstractReader
    {
        private readonly Context context;

        public PocketChapterReader(Context context)
        {
            this.context = context;
        }

        public PocketChapter[] ReadAll()
        {        
            var resourceId = context.Resources.GetIdentifier("tables_index", "raw", context.PackageName);
            if (resourceId == 0)
            {
                // A missing resource gives an empty array, not null.
                return new PocketChapter[0];
            }

            using (var resourceStream = context.Resources.OpenRawResource(resourceId))
            using (var reader = new StreamReader(resourceStream))
            {
                var output = reader.ReadToEnd();
                // The items sit under the "elements" member of the wrapper.
                var container = Deserialize<Container<PocketChapter>>(output);
                return container.Elements;
            }
        }
    }
}
