/*
 * Declares asynchronous list, create, update and delete operations for setting-basis records; the
 * list is filtered by a nullable profile id and delete yields a bool.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ISettingBasisDalService
    {
        Task<List<SettingBasisDao>> GetSettingBasissAsync(Guid? profileId);

        Task<SettingBasisDao> CreateSettingBasisAsync(SettingBasisDao settingBasisDao);

        Task<SettingBasisDao> UpdateSettingBasisAsync(SettingBasisDao settingBasisDao);

        Task<bool> DeleteSettingBasisAsync(Guid id);
    }
}
