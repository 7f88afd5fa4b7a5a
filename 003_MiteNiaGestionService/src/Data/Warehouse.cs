/*
 * A serializable warehouse record. It holds a name, the person in charge, a two-line postal
 * address, contact channels, a default flag and the owning company id.
 */
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    /// <summary>
    /// Warehouse of a company, with its address and contact details; IsDefault marks the principal one.
    /// </summary>
    [DataContract]
    public class Warehouse
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Responsable { get; set; }

        [DataMember]
        public string AddressLine1 { get; set; }

        [DataMember]
        public string AddressLine2 { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string Zip { get; set; }

        [DataMember]
        public string Country { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string Mobile { get; set; }

        [DataMember]
        public string Fax { get; set; }

        [DataMember]
        public string Email { get; set; }

        /// <summary>
        /// A plain bool, false unless set. Which warehouse counts as the principal one is decided
        /// by whoever writes this flag.
        /// </summary>
        [DataMember]
        public bool IsDefault { get; set; }

        /// <summary>
        /// Not nullable, so each warehouse carries exactly one company id, with 0 when unset.
        /// </summary>
        [DataMember]
        public int CompanyId { get; set; }
    }
}
