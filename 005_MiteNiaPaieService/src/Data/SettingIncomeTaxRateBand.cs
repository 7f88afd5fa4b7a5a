/*
 * One income-tax bracket of a profile: a Start to End range with a Rate and a DeductAmount. From
 * and To limit the dates it applies to, so a profile can keep several bracket sets over time.
 */
using System;
using System.Runtime.Serialization;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class SettingIncomeTaxRateBand
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid ProfileId { get; set; }

        [DataMember]
        public double Start { get; set; }

        [DataMember]
        public double End { get; set; }

        [DataMember]
        public double Rate { get; set; }

        [DataMember]
        public double DeductAmount { get; set; }
        
        /// <summary>
        /// From and To are plain DateTimes, and no ordering between them is checked here.
        /// </summary>
        [DataMember]
        public DateTime From { get; set; }
        
        [DataMember]
        public DateTime To { get; set; }

        
    }
}
