/*
 * Plain data carrier for a supplier: identity, legal and tax identifiers, bank and contact
 * details, and family. It is shaped like CustomerDao without the credit, exemption, commercial,
 * type and parent members.
 */
using MiteNia.Gestion.Dal.Dao.Enum;
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class SupplierDao 
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// LegalStatusId and FamilyId are nullable keys beside the LegalStatus and Family objects,
        /// which stay null until filled.
        /// </summary>
        public int? LegalStatusId { get; set; }
        public LegalStatusDao LegalStatus { get; set; }
        public string TradeRegister { get; set; }
        public string TaxIdentifier { get; set; }
        public string CNSS { get; set; }
        public double Capital { get; set; }
        public int? BankId { get; set; }
        public string Agency { get; set; }
        public string Account { get; set; }
        public string Domicile { get; set; }
        public string AccountingAccount { get; set; }
        public bool IsEnabled { get; set; }
        public DateTime Date { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Observation { get; set; }
        public int CompanyId { get; set; }
        public string WebSite { get; set; }
        public string Patent { get; set; }
        public int? FamilyId { get; set; }
        public ThirdPartyFamilyDao Family { get; set; }
        public string ICE { get; set; }
    }
}
