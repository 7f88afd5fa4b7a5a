/*
 * One band of a pro-rata table: a Max bound and a Rate, scoped by both a ProfileId and a RegimeId,
 * so one profile can hold separate bands for each regime.
 */
using System;
using System.Runtime.Serialization;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class SettingProRateBand
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public double Max { get; set; }

        [DataMember]
        public double Rate { get; set; }

        [DataMember]
        public Guid ProfileId { get; set; }

        [DataMember]
        public Guid RegimeId { get; set; }
    }
}
