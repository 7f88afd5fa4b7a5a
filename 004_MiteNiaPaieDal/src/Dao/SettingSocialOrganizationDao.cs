/*
 * Defines one social organization contribution for a profile. It holds the label, basis and start
 * value, wage and employer shares, deduction flags, accounts, a retirement flag, an optional limit
 * and share amounts.
 */
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class SettingSocialOrganizationDao
    {
        public Guid Id { get; set; }
        public Guid ProfileId { get; set; }

        public string Designation { get; set; }

        public Boolean IsBasedSalary { get; set; }

        public double CalculerFrom { get; set; }

        public double WageShare { get; set; }

        public double EmployerContribution { get; set; }

        public Boolean IsDeductTaxable { get; set; }

        public Boolean IsDeductNetSalary { get; set; }

        public string SalaryAccount { get; set; }
        public string EmployerAccount { get; set; }
        public string LoadAccount { get; set; }

        public Boolean IsRetirement { get; set; }

        /// <summary>
        /// Limit is nullable, so an absent limit is null rather than zero.
        /// </summary>
        public double? Limit { get; set; }

        /// <summary>
        /// WageShareAmount and EmployerContributionAmount sit beside WageShare and
        /// EmployerContribution as separate fields.
        /// </summary>
        public double WageShareAmount { get; set; }

        public double EmployerContributionAmount { get; set; }

       
    }
}
