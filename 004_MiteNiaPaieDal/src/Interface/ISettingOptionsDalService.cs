/*
 * Declares asynchronous list, create, update and delete operations for setting-option records; the
 * list takes a nullable profile id and delete yields a bool.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ISettingOptionsDalService
    {
        Task<List<SettingOptionsDao>> GetSettingOptionssAsync(Guid? profileId);

        Task<SettingOptionsDao> CreateSettingOptionsAsync(SettingOptionsDao settingOptionsDao);

        Task<SettingOptionsDao> UpdateSettingOptionsAsync(SettingOptionsDao settingOptionsDao);

        Task<bool> DeleteSettingOptionsAsync(Guid id);

    }
}
