/*
 * Flattened row for an income-tax statement. It joins an employee's identity, contract, family and
 * tax data with pay totals such as gross, net, taxable, indemnity, bonus, social contributions,
 * additional hours and rounding. The class has no Id of its own; EmployeeId is required and
 * BulletinId is optional. It only carries values, and no total here is computed from the others.
 */
using MiteNia.Paie.Dal.Dao.Enum;
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class IncomeTaxStateDao
    {
        public string Number { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime? EntryDate { get; set; }
        public DateTime? BirthDate { get; set; }
        public string AdresseLine1 { get; set; }
        public string AdresseLine2 { get; set; }
        public Guid? MunicipalityId { get; set; }
        public EmployeeContratTypeEnumDao? ContratTypeId { get; set; }
        public string CIN { get; set; }
        public string CNSS { get; set; }
        public string CENumber { get; set; }
        public string PPRNumber { get; set; }
        public string TaxIdentifier { get; set; }
        public FamilySituationEnumDao? FamilySituationId { get; set; }
        /// <summary>
        /// Both the professional abatement rate and the resulting fee are stored. Nothing in this
        /// class derives one from the other, so whoever fills the row must keep them consistent.
        /// </summary>
        public double ProfessionalAbatementFeeRate { get; set; }
        public double ProfessionalAbatementFee { get; set; }
        public int DeductionsNumber { get; set; }
        public double Seniority { get; set; }
        public DateTime? ReleaseDate { get; set; }
        public Guid? RegimeId { get; set; }
        public string MunicipalityCode { get; set; }
        /// <summary>
        /// BulletinId is nullable while EmployeeId is not, so a row can name an employee without
        /// any bulletin attached.
        /// </summary>
        public Guid? BulletinId { get; set; }
        public Guid EmployeeId { get; set; }
        public double NetSalary { get; set; }
        public double GrossSalary { get; set; }
        public double IncomeTax { get; set; }
        public double TaxableNetSalary { get; set; }
        public double TotalWageShare { get; set; }
        public double Indemnity { get; set; }
        public double Bonus { get; set; }
        /// <summary>
        /// NumberOfDays and CnssNumberOfDays are separate doubles, so the two day counts can differ
        /// and allow fractions.
        /// </summary>
        public double NumberOfDays { get; set; }
        public double HomeLoan { get; set; }
        public double SocialOrganization { get; set; }
        public double AdditionalHoursNumber { get; set; }
        public double AdditionalHoursAmount { get; set; }
        public double BaseSalary { get; set; }
        public double NumberOfHoursPerDay { get; set; }
        public double TaxableGrossSalary { get; set; }
        /// <summary>
        /// Round holds the rounding amount as a double alongside the salary figures.
        /// </summary>
        public double Round { get; set; }
        public double Css { get; set; }
        public double CnssNumberOfDays { get; set; }
        public string FunctionName { get; set; }
    }
}
