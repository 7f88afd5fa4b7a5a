/*
 * A data contract for the fields that a customer or a supplier shares: identity, legal and bank
 * details, contact channels, and the company and exercise the record belongs to.
 * DataContractSerializer serializes every property marked DataMember. Related records travel two
 * ways. Some come as a nullable id with an optional object beside it. Others come as lists of
 * contacts and addresses.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    /// <summary>
    /// Common base of customers and suppliers (third parties): identity, legal and bank details, contacts and addresses.
    /// </summary>
    [DataContract]
    public class Third
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Number { get; set; }

        /// <summary>
        /// The id and the LegalStatus object are separate members. Setting one does not fill in the
        /// other, and either can be sent without the other.
        /// </summary>
        [DataMember]
        public int? LegalStatusId { get; set; }

        [DataMember]
        public LegalStatus LegalStatus { get; set; }

        [DataMember]
        public string TradeRegister { get; set; }

        [DataMember]
        public string TaxIdentifier { get; set; }

        [DataMember]
        public string CNSS { get; set; }

        [DataMember]
        public double Capital { get; set; }

        [DataMember]
        public int? BankId { get; set; }

        [DataMember]
        public string Agency { get; set; }

        [DataMember]
        public string Account { get; set; }

        [DataMember]
        public string Domicile { get; set; }

        [DataMember]
        public string AccountingAccount { get; set; }

        /// <summary>
        /// A bool defaults to false, so a Third built without setting this arrives disabled.
        /// </summary>
        [DataMember]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Not nullable. If it is never set, it carries DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime Date { get; set; }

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

        [DataMember]
        public int CompanyId { get; set; }

        [DataMember]
        public string WebSite { get; set; }

        [DataMember]
        public string Patent { get; set; }

        /// <summary>
        /// Same pairing as LegalStatusId: the nullable id and the Family object travel
        /// independently.
        /// </summary>
        [DataMember]
        public int? FamilyId { get; set; }

        [DataMember]
        public ThirdPartyFamily Family { get; set; }

        [DataMember]
        public string ICE { get; set; }

        [DataMember]
        public int? CommercialId { get; set; }

        [DataMember]
        public int? UserId { get; set; }

        [DataMember]
        public int? ExerciceId { get; set; }

        /// <summary>
        /// Contacts and Addresses have no initializer, so they are null until a caller assigns
        /// them. Code reading them must check for null before enumerating.
        /// </summary>
        [DataMember]
        public List<Contact> Contacts { get; set; }

        [DataMember]
        public List<Address> Addresses { get; set; }
    }
}
