/*
 * Defines one indemnity or bonus for a profile. It holds the nullable type, a label, a percentage
 * of base salary, and flags for taxation, seniority base, proportion, CNSS exclusion, benefit in
 * kind and professional expenses. It also holds taxable start thresholds and accounting and EDI
 * codes.
 */
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class SettingIndemnityBonusDao
    {
        public Guid Id { get; set; }
        public Guid ProfileId { get; set; }
        public IndemnityBonusTypeEnumDao? Type { get; set; }

        public string Designation { get; set; }

        public double PercentageBaseSalary { get; set; }

        public Boolean IsIrTaxable { get; set; }

        public Boolean IsCnssTaxable { get; set; }

        public Boolean IsSeniorityBase { get; set; }

        public Boolean IsProportion { get; set; }

        public Boolean IsCnssExcluded { get; set; }

        public Boolean IskindBenefit { get; set; }

        public Boolean NotInProfessionalEexpenses { get; set; }

        /// <summary>
        /// A taxable start amount and a taxable start percentage are stored side by side as
        /// independent doubles.
        /// </summary>
        public double TaxableStartAmout { get; set; }

        public double TaxableStartPercentage { get; set; }

        public string AccountingAccount { get; set; }
        public string CodeEdi { get; set; }
    }
}
