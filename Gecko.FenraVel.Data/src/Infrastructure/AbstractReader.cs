using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Gecko.FenraVel.Data.Infrastructure
{
    /// <summary>
    /// Base of the readers: turns the JSON text of a bundled table into its data contract.
    /// </summary>
    internal abstract class AbstractReader
    {
        protected T Deserialize<T>(string content)
        {
            var serializer = new DataContractJsonSerializer(typeof(T));
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(content)))
            {
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
