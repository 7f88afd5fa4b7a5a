/*
 * Links one allowance or bonus definition to one payslip. The two Ids name both sides, Value and
 * IsActivated hold that payslip's own amount and switch, and SettingIndemnityBonus can carry the
 * full definition alongside its Id.
 */
using System;
using System.Runtime.Serialization;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class SettingIndemnityBonusEmployee
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid IndemnityBonusId { get; set; }

        [DataMember]
        public Guid BulletinId { get; set; }

        [DataMember]
        public double Value { get; set; }

        [DataMember]
        public bool IsActivated { get; set; }

        [DataMember]
        public SettingIndemnityBonus SettingIndemnityBonus { get; set; }
    }
}
