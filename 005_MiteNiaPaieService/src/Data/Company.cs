/*
 * Serializable contract for a company's identity, address, registration numbers, bank details and
 * logo; only members marked DataMember are part of the contract. Related data travels both as keys
 * and as embedded objects (Municipality, Bank, Exercice, CompanyBanks), and MunicipalityName is
 * read from the embedded Municipality rather than stored.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class Company
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Both enum members are nullable, so a company may omit its legal form or status; an unset
        /// value serializes as null instead of defaulting to the enum's zero member.
        /// </summary>
        [DataMember]
        public LegalFormEnum? LegalForm { get; set; }

        [DataMember]
        public LegalStatusEnum? LegalStatusId { get; set; }

        [DataMember]
        public string AdresseLine1 { get; set; }

        [DataMember]
        public string AdresseLine2 { get; set; }

        /// <summary>
        /// MunicipalityId and Municipality are set independently; nothing in this class keeps the
        /// key and the embedded object in step, and the same holds for BankId and Bank.
        /// </summary>
        [DataMember]
        public Guid? MunicipalityId { get; set; }

        [DataMember]
        public Municipality Municipality { get; set; }

        [DataMember]
        public string Zip { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string Mobile { get; set; }

        [DataMember]
        public string Fax { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string WebSite { get; set; }

        [DataMember]
        public string CNSS { get; set; }

        [DataMember]
        public string TradeRegister { get; set; }

        [DataMember]
        public string ICE { get; set; }

        [DataMember]
        public string TaxIdentifier { get; set; }

        [DataMember]
        public string Patent { get; set; }

        [DataMember]
        public string CIN { get; set; }

        [DataMember]
        public string Profession { get; set; }

        [DataMember]
        public Guid? BankId { get; set; }

        [DataMember]
        public Bank Bank { get; set; }

        [DataMember]
        public string AccountNumber { get; set; }

        [DataMember]
        public string Agency { get; set; }

        /// <summary>
        /// Has a getter and an empty private setter, so it is sent to clients but cannot be filled on
        /// deserialization; it is null when Municipality was not loaded.
        /// </summary>
        [DataMember]
        public string MunicipalityName  {
            get { return this.Municipality?.Name; }
            private set { }
        }

        [DataMember]
        public string LogoUrl { get; set; }

        [DataMember]
        public CompanyExercice Exercice { get; set; }
        /// <summary>
        /// Null unless the code that builds the company fills it; the class itself never creates
        /// the list.
        /// </summary>
        [DataMember]
        public List<CompanyBank> CompanyBanks { get; set; }
    }
}
