using System.Runtime.Serialization;

namespace MiteNia.Common.Util
{
    /// <summary>
    /// One changed property of an audited save, as Utility.Compare records it.
    /// </summary>
    [DataContract]
    public class AuditItem
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string OldValue { get; set; }
        [DataMember]
        public string NewValue { get; set; }
    }
}
