/*
 * Serializable journal line holding a designation, two amounts (SalaryShare and
 * EmployerContribution) and three account strings: SalaryAccount, EmployerAccount and LoadAccount.
 */
using System;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data
{
    
    [DataContract]
    public class JournalSocial
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string SalaryAccount { get; set; }
        [DataMember]
        public string EmployerAccount { get; set; }

        [DataMember]
        public string Designation { get; set; }

        /// <summary>
        /// Both amounts are stored independently; this class computes neither.
        /// </summary>
        [DataMember]
        public double SalaryShare { get; set; }

        [DataMember]
        public double EmployerContribution { get; set; }
        [DataMember]
        public string LoadAccount { get; set; }

    }
}
