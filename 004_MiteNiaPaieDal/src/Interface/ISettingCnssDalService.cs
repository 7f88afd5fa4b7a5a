/*
 * Declares asynchronous list, create, update and delete operations for CNSS setting records; the
 * list takes a nullable profile id and deletion reports its outcome as a bool.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ISettingCnssDalService
    {
        Task<List<SettingCnssDao>> GetSettingCnsssAsync(Guid? profileId);

        Task<SettingCnssDao> CreateSettingCnssAsync(SettingCnssDao settingCnssDao);

        Task<SettingCnssDao> UpdateSettingCnssAsync(SettingCnssDao settingCnssDao);

        Task<bool> DeleteSettingCnssAsync(Guid id);
    }
}
