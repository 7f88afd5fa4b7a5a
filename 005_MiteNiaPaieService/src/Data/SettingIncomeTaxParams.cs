/*
 * Serializable income-tax settings attached to a profile through ProfileId: numeric parameters
 * (fine, two delays, deposit day, two deduction amounts, Css start and rate) and a set of
 * accounting account strings. BackupId has no DataMember, so it is left out of the serialized
 * contract.
 */
using System;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class SettingIncomeTaxParams
    {
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public Guid ProfileId { get; set; }
        [DataMember]
        public double Fine { get; set; }
        [DataMember]
        public double FirstDelay { get; set; }
        [DataMember]
        public double SecondDelay { get; set; }
        /// <summary>
        /// DepositDay is a plain int with no range check, so any value, including 0 or more than
        /// 31, is stored as given.
        /// </summary>
        [DataMember]
        public int DepositDay { get; set; }
        [DataMember]
        public double CeilingFreshDeduction { get; set; }
        [DataMember]
        public double FamilyAllowanceDeduction { get; set; }
        /// <summary>
        /// Every account is a string that this class neither validates nor defaults, so an unset
        /// account serializes as null.
        /// </summary>
        [DataMember]
        public string IncomeTaxAccount { get; set; }
        [DataMember]
        public string CssAccount { get; set; }
        [DataMember]
        public string GrossSalaryAccount { get; set; }
        [DataMember]
        public string RoundedOffAccount { get; set; }
        [DataMember]
        public string AdvanceAccount { get; set; }
        /// <summary>
        /// compte de gain d'arrondi
        /// </summary>
        [DataMember]
        public string RoundedGainAccount { get; set; }
        /// <summary>
        /// compte de net à payer
        /// </summary>
        [DataMember]
        public string NetSalaryAccount { get; set; }
        [DataMember]
        public string AdditionalHoursAccount { get; set; }
        /// <summary>
        /// compte des indemnités
        /// </summary>
        [DataMember]
        public string IndemnityAccount { get; set; }
        /// <summary>
        /// compte de dommages-intérêts
        /// </summary>
        [DataMember]
        public string DomageAccount { get; set; }
        /// <summary>
        /// compte de congé payé
        /// </summary>
        [DataMember]
        public string HolidayAccount { get; set; }
        /// <summary>
        /// compte du préavis
        /// </summary>
        [DataMember]
        public string NoticeAccount { get; set; }
        /// <summary>
        /// compte d'ancienneté
        /// </summary>
        [DataMember]
        public string SeniorityAccount { get; set; }
        /// <summary>
        /// CssStart and CssRate are stored doubles; nothing in this class applies them to an
        /// amount.
        /// </summary>
        [DataMember]
        public double CssStart { get; set; }
        [DataMember]
        public double CssRate { get; set; }
        internal Guid BackupId { get; set; }
    }
}
