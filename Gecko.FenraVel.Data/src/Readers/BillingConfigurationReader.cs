/*
 * Loads one BillingConfiguration from the raw resource "tables_products". The whole text is read
 * asynchronously and passed to the inherited Deserialize.
 */
using Android.Content;
using Gecko.FenraVel.Data.Infrastructure;
using System.Threading.Tasks;
using Gecko.FenraVel.Contracts.Models;
using System.IO;

namespace Gecko.FenraVel.Data.Readers
{
    internal class BillingConfigurationReader : AbstractReader
    {
        private readonly Context context;

        public BillingConfigurationReader(Context context)
        {
            this.context = context;
        }

        public async Task<BillingConfiguration> ReadSingle()
        {        
            // GetIdentifier returns 0 when no resource matches, so a missing file yields null
            // rather than an exception.
            var resourceId = context.Resources.GetIdentifier("tables_products", "raw", context.PackageName);
            if (resourceId == 0)
            {
                return null;
            }

            using (var resourceStream = context.Resources.OpenRawResource(resourceId))
            using (var reader = new StreamReader(resourceStream))
            {
                // Reads all of the text before deserializing.
                var output = await reader.ReadToEndAsync();
                return Deserialize<BillingConfiguration>(output);
            }
        }
    }
}
