/*
 * Data-contract form of one allowance or bonus defined in a settings profile. It holds a label and
 * a percentage of base salary, flags saying which taxes and bases it counts toward, an accounting
 * account, a taxable threshold given as both an amount and a percentage, and an EDI code.
 */
using System;
using System.Runtime.Serialization;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal;
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class SettingIndemnityBonus
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid ProfileId { get; set; }

        /// <summary>
        /// The type is nullable, so a bonus may have no type at all.
        /// </summary>
        [DataMember]
        public IndemnityBonusTypeEnum? Type { get; set; }

        [DataMember]
        public string Designation { get; set; }

        [DataMember]
        public double PercentageBaseSalary { get; set; }
        
        [DataMember]
        public bool IsIrTaxable { get; set; }
        
        [DataMember]
        public bool IsCnssTaxable { get; set; }
        
        [DataMember]
        public bool IsSeniorityBase { get; set; }
        
        [DataMember]
        public bool IsProportion { get; set; }
        
        [DataMember]
        public bool IsCnssExcluded { get; set; }
        
        [DataMember]
        public bool IskindBenefit { get; set; }
        
        [DataMember]
        public String AccountingAccount { get; set; }
        
        [DataMember]
        public bool NotInProfessionalEexpenses { get; set; }
        
        [DataMember]
        public double TaxableStartAmout { get; set; }

        [DataMember]
        public double TaxableStartPercentage { get; set; }
        
        [DataMember]
        public String CodeEdi { get; set; }

        /// <summary>
        /// This is the only property without DataMember, so DataContractSerializer leaves it out.
        /// It is not part of the contract sent or received.
        /// </summary>
        public Guid BackupId { get; set; }
    }
}
