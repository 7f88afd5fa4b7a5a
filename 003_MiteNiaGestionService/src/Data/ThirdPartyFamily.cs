using System.Runtime.Serialization;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service.Data
{
    /// <summary>
    /// Family of customers or suppliers, by TypeId.
    /// </summary>
    [DataContract]
    public class ThirdPartyFamily
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ThirdPartyFamilyTypeEnum TypeId { get; set; }
    }
}
