using System.Runtime.Serialization;

namespace Gecko.FenraVel.Contracts.Models
{
    /// <summary>
    /// One row of tables_index; Source names the raw table of the chapter's elements.
    /// </summary>
    [DataContract]
    public class PocketChapter
    {
        [DataMember(Name = "icon")]
        public string Icon { get; set; }

        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "source")]
        public string Source { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "isActive")]
        public bool IsActive { get; set; }
    }
}
