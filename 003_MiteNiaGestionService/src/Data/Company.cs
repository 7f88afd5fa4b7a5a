/*
 * Data contract for a company profile: legal identity and registration numbers, capital, contact
 * details, inline address, bank details, currency and logo. It also embeds two related objects,
 * the current exercise and the legal status, next to their keys, so a client gets them in one
 * message.
 */
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    [DataContract]
    public class Company
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? LegalStatusId { get; set; }

        [DataMember]
        public double Capital { get; set; }

        [DataMember]
        public string AdresseLine1 { get; set; }

        [DataMember]
        public string AdresseLine2 { get; set; }

        [DataMember]
        public string Zip { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string Fax { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string WebSite { get; set; }

        [DataMember]
        public string Logo { get; set; }

        [DataMember]
        public string ICE { get; set; }

        [DataMember]
        public string TradeRegister { get; set; }

        [DataMember]
        public string TaxIdentifier { get; set; }

        [DataMember]
        public string CNSS { get; set; }

        /// <summary>
        /// Optional bank key; Account, Agency and Domicile are free text kept beside it.
        /// </summary>
        [DataMember]
        public int? BankId { get; set; }

        [DataMember]
        public string Account { get; set; }

        [DataMember]
        public string Agency { get; set; }

        [DataMember]
        public string Domicile { get; set; }

        [DataMember]
        public string Currency { get; set; }

        [DataMember]
        public string Symbole { get; set; }

        [DataMember]
        public string Mobile { get; set; }

        [DataMember]
        public string PatentNumber { get; set; }

        [DataMember]
        public string City { get; set; }

        /// <summary>
        /// Nested CompanyExercice with its start and end dates and Fenced flag, sent along with the
        /// company.
        /// </summary>
        [DataMember]
        public CompanyExercice CurrentExcerice { get; set; }

        /// <summary>
        /// Sent beside LegalStatusId; nothing here keeps the nested object and the key in step.
        /// </summary>
        [DataMember]
        public LegalStatus LegalStatus { get; set; }

    }
}
