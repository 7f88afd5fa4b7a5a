/*
 * Settings profile row bundled with the setting tables that hang off it. Basis, income-tax
 * parameters, options and CNSS are single records; social organizations, allowances or bonuses and
 * both band tables are lists. CompanyBackup.SettingProfile holds one of these.
 */
using MiteNia.Paie.Dal.Dao;
using System.Collections.Generic;

namespace MiteNia.Paie.Service.Backuping.Entities
{
    public class SettingProfileBackup : SettingProfileDao
    {
        public SettingBasisDao SettingBasis { get; set; }
        public List<SettingSocialOrganizationDao> SettingSocialOrganizations { get; set; }
        public List<SettingIndemnityBonusDao> SettingIndemnitiesBonuss { get; set; }
        public SettingIncomeTaxParamsDao SettingIncomeTaxParams { get; set; }
        public List<SettingIncomeTaxRateBandDao> SettingIncomeTaxRateBands { get; set; }
        public List<SettingProRateBandDao> SettingProRateBands { get; set; }
        public SettingOptionsDao SettingOptions { get; set; }
        public SettingCnssDao SettingCnss { get; set; }
    }
}
