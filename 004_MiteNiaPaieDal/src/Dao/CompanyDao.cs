/*
 * Holds a company's identity, address, contact details, registration numbers, bank details and
 * exercise as settable properties, with no logic of its own. Legal form and legal status are
 * nullable enums. An unset value therefore stays null rather than 0, which neither enum defines.
 */
using MiteNia.Paie.Dal.Dao.Enum;
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class CompanyDao
    {
        public Guid Id { get; set; }
        public LegalFormEnumDao? LegalForm { get; set; }

        public string Name { get; set; }

        public LegalStatusEnumDao? LegalStatusId { get; set; }

 

        public string AdresseLine1 { get; set; }

        public string AdresseLine2 { get; set; }

        /// <summary>
        /// Municipality and Bank each appear twice: as a nullable Guid key and as a nested object.
        /// Nothing in this class keeps a key and its object in step.
        /// </summary>
        public Guid? MunicipalityId { get; set; }

        public MunicipalityDao Municipality { get; set; }
        public string Zip { get; set; }

        public string Phone { get; set; }

        public string Mobile { get; set; }

        public string Fax { get; set; }

        public string Email { get; set; }

        public string WebSite { get; set; }
        public string CNSS { get; set; }
        public string TradeRegister { get; set; }
        public string ICE { get; set; }
        public string TaxIdentifier { get; set; }
        public string Patent { get; set; }
        public string CIN { get; set; }

        public string Profession { get; set; }

        public Guid? BankId { get; set; }
        public BankDao Bank { get; set; }

        public string AccountNumber { get; set; }

        public string Agency { get; set; }
        public string LogoUrl { get; set; }

        public CompanyExerciceDao Exercice { get; set; }
    }
}
