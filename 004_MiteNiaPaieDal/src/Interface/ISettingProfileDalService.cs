/*
 * Declares asynchronous list, create, update and delete operations for setting profiles. Listing
 * is by a nullable company id, not by a profile id.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ISettingProfileDalService
    {
        Task<List<SettingProfileDao>> GetSettingProfilesAsync(Guid? companyId);

        Task<SettingProfileDao> CreateSettingProfileAsync(SettingProfileDao settingProfileDao);

        Task<SettingProfileDao> UpdateSettingProfileAsync(SettingProfileDao settingProfileDao);

        Task<bool> DeleteSettingProfileAsync(Guid id);
    }
}
