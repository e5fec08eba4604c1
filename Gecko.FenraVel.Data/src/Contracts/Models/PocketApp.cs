using System.Runtime.Serialization;

namespace Gecko.FenraVel.Contracts.Models
{
    /// <summary>
    /// One row of tables_apps; Source is the companion app's package name.
    /// </summary>
    [DataContract]
    public class PocketApp
    {
        [DataMember(Name = "icon")]
        public string Icon { get; set; }

        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "source")]
        public string Source { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "referrer")]
        public string Referrer { get; set; }
    }
}
