/*
 * Data contract for a commercial contact record: name, phone, mobile, fax, email, free-text
 * observation, an inline postal address, the owning company and an optional commission link.
 */
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    [DataContract]
    public class Commercial
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string Mobile { get; set; }

        [DataMember]
        public string Fax { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Observation { get; set; }

        /// <summary>
        /// A plain int, so every record carries a company key, zero when unset.
        /// </summary>
        [DataMember]
        public int CompanyId { get; set; }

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

        /// <summary>
        /// Nullable, so a record may exist with no commission assigned.
        /// </summary>
        [DataMember]
        public int? CommissionId { get; set; }
    }
}
