/*
 * Options for one profile: seniority and additional-hours automation, holiday flags, rounding,
 * regularization type, bulletin model and an SMTP configuration string.
 */
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class SettingOptionsDao
    {
        public Guid Id { get; set; }
        public Guid ProfileId { get; set; }

        public bool SeniorityAuto { get; set; }

        /// <summary>
        /// RoundId defaults to None and RegularizationTypeId to Annual, since both are the zero
        /// members of their enums.
        /// </summary>
        public RoundEnumDao RoundId { get; set; }

        public bool HoursSupAuto { get; set; }
        public bool InitHolidays { get; set; }

        public bool ShowHolidays { get; set; }

        public RegularizationTypeEnumDao RegularizationTypeId { get; set; }
        public int BulletinModelId { get; set; }

        public String SmtpConfiguration { get; set; }
    }
}
