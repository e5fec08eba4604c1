/*
 * Reads the PocketApp list from the raw resource "tables_apps". The resource text is deserialized
 * as a Container, and its Elements array is returned.
 */
using Android.Content;
using Gecko.FenraVel.Data.Infrastructure;
using Gecko.FenraVel.Contracts.Models;
using System.IO;

namespace Gecko.FenraVel.Data.Readers
{
    internal class PocketAppReader : AbstractReader
    {
        private readonly Context context;

        public PocketAppReader(Context context)
        {
            this.context = context;
        }

        public PocketApp[] ReadAll()
        {        
            var resourceId = context.Resources.GetIdentifier("tables_apps", "raw", context.PackageName);
            if (resourceId == 0)
            {
                // A missing resource gives an empty array instead of null, so callers can
                // enumerate it without checking.
                return new PocketApp[0];
            }

            using (var resourceStream = context.Resources.OpenRawResource(resourceId))
            using (var reader = new StreamReader(resourceStream))
            {
                var output = reader.ReadToEnd();
                // The resource wraps its items in an "elements" member, which Container unwraps.
                var container = Deserialize<Container<PocketApp>>(output);
                return container.Elements;
            }
        }
    }
}
