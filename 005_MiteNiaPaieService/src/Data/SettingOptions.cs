/*
 * Data-contract form of a profile's behaviour switches: automatic seniority and overtime, holiday
 * initialisation and display, a rounding mode, a payslip model number, a regularization type and
 * an SMTP configuration string.
 */
using System;
using System.Runtime.Serialization;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal;
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class SettingOptions
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid ProfileId { get; set; }

        [DataMember]
        public bool SeniorityAuto { get; set; }

        [DataMember]
        public RoundEnum RoundId { get; set; }

        [DataMember]
        public bool HoursSupAuto { get; set; }

        [DataMember]
        public bool InitHolidays { get; set; }

        [DataMember]
        public bool ShowHolidays { get; set; }

        /// <summary>
        /// This is an int, unlike the two enum-typed ids in this class, so any number passes
        /// through the contract unchecked.
        /// </summary>
        [DataMember]
        public int BulletinModelId { get; set; }

        [DataMember]
        public RegularizationTypeEnum RegularizationTypeId { get; set; }

        [DataMember]
        public string SmtpConfiguration { get; set; }


        
    }
}
