/*
 * Exposes every PocketApp from the app's resources through a reader built once from the Context.
 */
using Android.Content;
using Gecko.FenraVel.Contracts.Models;
using Gecko.FenraVel.Contracts.Services;
using Gecko.FenraVel.Data.Readers;

namespace Gecko.FenraVel.Data.Services
{
    public class PocketAppService : IPocketAppService
    {
        private readonly PocketAppReader reader;

        public PocketAppService(Context context)
        {
            reader = new PocketAppReader(context);
        }

        public PocketApp[] GetAll()
        {
            return reader.ReadAll();
        }
    }
}
