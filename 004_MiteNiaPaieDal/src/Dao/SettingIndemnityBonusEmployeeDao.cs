/*
 * Links one indemnity or bonus setting to a bulletin, with its value, an activation flag and the
 * nested setting.
 */
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class SettingIndemnityBonusEmployeeDao
    {
        public Guid Id { get; set; }
        public Guid IndemnityBonusId { get; set; }
        public Guid BulletinId { get; set; }
        public double Value { get; set; }
        public Boolean IsActivated { get; set; }
        public SettingIndemnityBonusDao SettingIndemnityBonus { get; set; }
    }
}
