/*
 * Data-contract form of one social-organization contribution in a profile. It gives the wage and
 * employer shares both as rates and as amounts, a base to calculate from, flags for salary basis,
 * taxable deduction, net-salary deduction and retirement, an optional limit and three accounting
 * accounts.
 */
using System;
using System.Runtime.Serialization;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class SettingSocialOrganization
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid ProfileId { get; set; }

        [DataMember]
        public string Designation { get; set; }

        [DataMember]
        public bool IsBasedSalary { get; set; }

        [DataMember]
        public double CalculerFrom { get; set; }

        [DataMember]
        public double WageShare { get; set; }

        [DataMember]
        public double EmployerContribution { get; set; }
        
        [DataMember]
        public bool IsDeductTaxable { get; set; }
        
        [DataMember]
        public bool IsDeductNetSalary { get; set; }

        [DataMember]
        public string SalaryAccount { get; set; }

        [DataMember]
        public string EmployerAccount { get; set; }

        [DataMember]
        public string LoadAccount { get; set; } 
        
        [DataMember]
        public bool IsRetirement { get; set; }

        /// <summary>
        /// The limit is nullable, unlike the other numbers here, so a missing limit is told apart
        /// from a limit of 0.
        /// </summary>
        [DataMember]
        public double? Limit { get; set; }

        [DataMember]
        public double WageShareAmount { get; set; }

        [DataMember]
        public double EmployerContributionAmount { get; set; }


    }
}
