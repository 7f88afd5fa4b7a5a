/*
 * Data contract for a postal and contact address exchanged by the service; every property is a
 * [DataMember], so all of them are serialized, including the enum address type.
 */
using MiteNia.Gestion.Service.Data.Enum;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    [DataContract]
    public class Address
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string AdresseLine1 { get; set; }

        [DataMember]
        public string AdresseLine2 { get; set; }

        [DataMember]
        public string Zip { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string Country { get; set; }

        [DataMember]
        public AddressTypeEnum TypeId { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string Email { get; set; }

        /// <summary>
        /// Three nullable owner keys; the type itself does not require exactly one of them to be
        /// set.
        /// </summary>
        [DataMember]
        public int? CustomerId { get; set; }

        [DataMember]
        public int? SupplierId { get; set; }

        [DataMember]
        public int? UserId { get; set; }
    }
}
