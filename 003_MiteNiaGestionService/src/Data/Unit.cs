using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    /// <summary>
    /// Unit of measure; Alias is a short label stored next to the full Name.
    /// </summary>
    [DataContract]
    public class Unit
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Alias { get; set; }
    }
}
