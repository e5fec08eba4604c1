/*
 * Reads PocketElements from a raw resource whose name the caller supplies. The text is
 * deserialized as a Container. Each element whose IsSafe flag is set has its Body replaced with
 * the decrypted text before the array is returned.
 */
using Android.Content;
using Gecko.FenraVel.Data.Infrastructure;
using Gecko.FenraVel.Contracts.Models;
using System.IO;

namespace Gecko.FenraVel.Data.Readers
{
    internal class PocketElementReader : AbstractReader
    {
        private readonly Context context;

        public PocketElementReader(Context context)
        {
            this.context = context;
        }

        public PocketElement[] ReadAll(string name)
        {        
            // The name is looked up as a raw resource name, without file extension.
            var resourceId = context.Resources.GetIdentifier(name, "raw", context.PackageName);
            if (resourceId == 0)
            {
                return new PocketElement[0];
            }

            using (var resourceStream = context.Resources.OpenRawResource(resourceId))
            using (var reader = new StreamReader(resourceStream))
            {
                var output = reader.ReadToEnd();
                var container = Deserialize<Container<PocketElement>>(output);
                var elements = container.Elements;
                // Elements are changed in place; if any decryption throws, the whole call fails
                // and no array is returned.
                foreach (var pocketElement in elements) {
                    if (pocketElement.IsSafe){
                        pocketElement.Body = Decryptor.Decrypt(pocketElement.Body, "CONTENT_PASSWORD_PLACEHOLDER");
                    }
                }
                return elements;
            }
        }
    }
}
