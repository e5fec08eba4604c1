/*
 * Wraps an array of T read from a serialized member named "elements".
 */
using System.Runtime.Serialization;

namespace Gecko.FenraVel.Data.Infrastructure
{
    [DataContract]
    internal class Container<T>
    {
        [DataMember(Name = "elements")]
        public T[] Elements { get; set; }
    }
}
