/*
 * Exposes chapters from the app's index resource, keeping only those marked active.
 */
using Android.Content;
using Gecko.FenraVel.Contracts.Models;
using Gecko.FenraVel.Contracts.Services;
using Gecko.FenraVel.Data.Readers;
using System.Linq;

namespace Gecko.FenraVel.Data.Services
{
    public class PocketChapterService : IPocketChapterService
    {
        private readonly PocketChapterReader reader;

        public PocketChapterService(Context context)
        {
            reader = new PocketChapterReader(context);
        }

        public PocketChapter[] GetAll()
        {        
            // The reader returns an empty array when the resource is missing, so this is empty
            // too.
            return reader.ReadAll().Where(o => o.IsActive).ToArray();
        }
    }
}
