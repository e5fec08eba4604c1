/*
 * Exposes the active elements of a named resource, through a reader built once from the Context.
 */
using Android.Content;
using Gecko.FenraVel.Contracts.Models;
using Gecko.FenraVel.Contracts.Services;
using Gecko.FenraVel.Data.Readers;
using System.Linq;

namespace Gecko.FenraVel.Data.Services
{
    public class PocketElementService : IPocketElementService
    {
        private readonly PocketElementReader reader;

        public PocketElementService(Context context)
        {
            reader = new PocketElementReader(context);
        }

        public PocketElement[] GetElementsBySource(string source)
        {        
            // The reader decrypts before this filter runs, so inactive elements are decrypted too.
            return reader.ReadAll(source).Where(o => o.IsActive).ToArray();
        }
    }
}
