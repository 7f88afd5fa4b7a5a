/*
 * Plain data carrier for the owning company: identity, legal and tax identifiers, bank and contact
 * details, and currency. It also holds two attached objects, the current exercise and the legal
 * status. There is no logic, and each member is an auto-property that callers fill and read
 * freely.
 */
using MiteNia.Gestion.Dal.Dao.Enum;

namespace MiteNia.Gestion.Dal.Dao
{
    public class CompanyDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nullable key that sits beside the LegalStatus object below. The two are set
        /// independently, so either one can be present without the other.
        /// </summary>
        public int? LegalStatusId { get; set; }
        public double Capital { get; set; }
        public string AdresseLine1 { get; set; }
        public string AdresseLine2 { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string WebSite { get; set; }
        public string Logo { get; set; }
        public string ICE { get; set; }
        public string TradeRegister { get; set; }
        public string TaxIdentifier { get; set; }
        public string CNSS { get; set; }
        public int? BankId { get; set; }
        public string Account { get; set; }
        public string Agency { get; set; }
        public string Domicile { get; set; }
        public string Currency { get; set; }
        public string Symbole { get; set; }
        public string Mobile { get; set; }
        public string PatentNumber { get; set; }
        public string City { get; set; }

        /// <summary>
        /// Attached exercise object, null until a caller fills it.
        /// </summary>
        public CompanyExerciceDao CurrentExcerice { get; set; }
        public LegalStatusDao LegalStatus { get; set; }

    }
}
