/*
 * Plain data carrier for a customer: identity, legal and tax identifiers, bank and contact
 * details, credit figures, classification and an optional parent customer. Foreign keys sit beside
 * the matching LegalStatus, Family and Parent objects, which stay null until set.
 */
using MiteNia.Gestion.Dal.Dao.Enum;
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class CustomerDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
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
        public bool IsExempt { get; set; }
        public bool GrantCredit { get; set; }
        /// <summary>
        /// CreditGranted, TotalDue and CreditAvailable are three independent stored doubles.
        /// Nothing in this class derives one from the others or keeps them consistent.
        /// </summary>
        public double CreditGranted { get; set; }
        public double TotalDue { get; set; }
        public double CreditAvailable { get; set; }
        public string ICE { get; set; }
        public int? CommercialId { get; set; }
        public ThirdTypeEnumDao? Type { get; set; }
        /// <summary>
        /// Self-reference to another customer. ParentId and Parent are set independently, and
        /// Parent objects can nest to any depth.
        /// </summary>
        public int? ParentId { get; set; }
        public CustomerDao Parent { get; set; }
    }
}
