/*
 * Declares asynchronous list, create, update, delete and bulk-insert operations for pro-rate
 * bands.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ISettingProRateBandDalService
    {
        /// <summary>
        /// The profile id here is not nullable, so a value must be supplied.
        /// </summary>
        Task<List<SettingProRateBandDao>> GetSettingProRateBandsAsync(Guid profileId);

        Task<SettingProRateBandDao> CreateSettingProRateBandAsync(SettingProRateBandDao settingProRateBandDao);

        Task<SettingProRateBandDao> UpdateSettingProRateBandAsync(SettingProRateBandDao settingProRateBandDao);

        Task<bool> DeleteSettingProRateBandAsync(Guid id);

        Task BulkInsert(IEnumerable<SettingProRateBandDao> list);
    }
}
