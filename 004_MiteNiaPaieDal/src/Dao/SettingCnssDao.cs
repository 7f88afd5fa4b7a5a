/*
 * CNSS settings for one profile, linked by ProfileId. It holds the affiliate number, agency and
 * deposition day, the short- and long-term benefit values, family allowance, training, annual
 * ceiling, job-loss and AMO values, two flags, and accounting accounts. All are plain settable
 * values with no logic.
 */
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class SettingCnssDao
    {
        public Guid Id { get; set; }
        public Guid ProfileId { get; set; }
        public string AffiliateNumber { get; set; }

        public string Agency { get; set; }

        /// <summary>
        /// DepositionDay is a plain int; no day range is enforced here.
        /// </summary>
        public int DepositionDay { get; set; }

        public double ShortTermSalaryBenefit { get; set; }

        public double LongTermSalaryBenefit { get; set; }

        public double ShortTermEmployeeBenefit { get; set; }

        public double LongTermEmployeeBenefit { get; set; }

        public double FamilyAllowances { get; set; }

        public double ProfessionalTraining { get; set; }

        public double AnnualCeiling { get; set; }

        public double JobLostSalaryTax { get; set; }

        public double JobLostEmployerTax { get; set; }

        /// <summary>
        /// HasAmo and HasAllocationsManagement are independent flags stored next to the AMO values.
        /// </summary>
        public Boolean HasAmo { get; set; }
        public double AmoSolidarity { get; set; }
        public double AmoWage { get; set; }

        public double AmoEmployer { get; set; }
        public Boolean HasAllocationsManagement { get; set; }

        /// <summary>
        /// Nine accounts form three salary, employer and load triples: general, job-loss and AMO.
        /// </summary>
        public string SalaryAccount { get; set; }
        public string EmployerAccount { get; set; }
        public string LoadAccount { get; set; }
        public string LostJobSalaryAccount { get; set; }
        public string LostJobEmployerAccount { get; set; }
        public string LostJobLoadAccount { get; set; }
        public string AmoSalaryAccount { get; set; }
        public string AmoEmployerAccount { get; set; }
        public string AmoLoadAccount { get; set; }
    }
}
