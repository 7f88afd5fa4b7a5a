/*
 * Data contract for a person attached to a customer, a supplier or a user, with an optional title
 * key, a function, and phone, mobile, fax and email.
 */
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    [DataContract]
    public class Contact
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int? TitleId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Function { get; set; }

        [DataMember]
        public string Mobile { get; set; }

        [DataMember]
        public string Email { get; set; }

        /// <summary>
        /// All owner keys are nullable, so the type allows any combination of them, including none.
        /// </summary>
        [DataMember]
        public int? CustomerId { get; set; }

        [DataMember]
        public int? SupplierId { get; set; }

        [DataMember]
        public string Fax { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public int? UserId { get; set; }
    }
}
