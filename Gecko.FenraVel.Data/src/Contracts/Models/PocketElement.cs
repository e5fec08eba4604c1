using System.Runtime.Serialization;

namespace Gecko.FenraVel.Contracts.Models
{
    /// <summary>
    /// One element of a chapter table; an IsSafe Body is Base64 of encrypted text.
    /// </summary>
    [DataContract]
    public class PocketElement
    {
        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "body")]
        public string Body { get; set; }

        [DataMember(Name = "isSafe")]
        public bool IsSafe { get; set; }

        [DataMember(Name = "isActive")]
        public bool IsActive { get; set; }
    }
}
