/*
 * Data-contract form of a profile's CNSS settings: affiliation number and agency, a deposit day,
 * benefit rates split between salary and employer side, family allowances, professional training,
 * an annual ceiling, job-loss and AMO rates, and the accounting accounts for each group. Every
 * property is a DataMember, so the whole record crosses the contract, and ProfileId ties it to a
 * SettingProfile.
 */
using System;
using System.Runtime.Serialization;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal;
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class SettingCnss
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid ProfileId { get; set; }

        [DataMember]
        public string AffiliateNumber { get; set; }

        [DataMember]
        public string Agency { get; set; }

        /// <summary>
        /// Any int is accepted. This type keeps no bound on the day.
        /// </summary>
        [DataMember]
        public int DepositionDay { get; set; }
        
        [DataMember]
        public double ShortTermSalaryBenefit { get; set; }
        
        [DataMember]
        public double LongTermSalaryBenefit { get; set; }
        
        [DataMember]
        public double ShortTermEmployeeBenefit { get; set; }
        
        [DataMember]
        public double LongTermEmployeeBenefit { get; set; }
        
        [DataMember]
        public double FamilyAllowances { get; set; }
        
        [DataMember]
        public double ProfessionalTraining { get; set; }
        
        [DataMember]
        public double AnnualCeiling { get; set; }
        
        [DataMember]
        public double JobLostSalaryTax { get; set; }
        
        [DataMember]
        public double JobLostEmployerTax { get; set; }
        
        /// <summary>
        /// HasAmo is a flag stored beside the three AMO rates. Nothing in this type clears those
        /// rates when the flag is false.
        /// </summary>
        [DataMember]
        public bool HasAmo { get; set; }
        
        [DataMember]
        public double AmoSolidarity { get; set; }
        
        [DataMember]
        public double AmoWage { get; set; }
        
        [DataMember]
        public double AmoEmployer { get; set; }
        
        /// <summary>
        /// Like HasAmo, this is a plain flag with no rule tying it to any other field here.
        /// </summary>
        [DataMember]
        public bool HasAllocationsManagement { get; set; }

        #region accounts
        /// <summary>
        /// Three account triples follow, each made of a salary, an employer and a load account:
        /// first for the base contributions, then for job loss, then for AMO. They match the rate
        /// groups above.
        /// </summary>
        [DataMember]
        public String SalaryAccount { get; set; }
        [DataMember]
        public String EmployerAccount { get; set; }
        [DataMember]
        public String LoadAccount { get; set; }
        [DataMember]
        public String LostJobSalaryAccount { get; set; }
        [DataMember]
        public String LostJobEmployerAccount { get; set; }
        [DataMember]
        public String LostJobLoadAccount { get; set; }
        [DataMember]
        public String AmoSalaryAccount { get; set; }
        [DataMember]
        public String AmoEmployerAccount { get; set; }
        [DataMember]
        public String AmoLoadAccount { get; set; }
        #endregion
        
    }
}
