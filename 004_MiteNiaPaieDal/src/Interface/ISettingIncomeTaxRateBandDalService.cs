/*
 * Declares asynchronous list, create, update and delete operations for income-tax rate bands,
 * filtered by a nullable profile id, plus a bulk insert.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ISettingIncomeTaxRateBandDalService
    {
        Task<List<SettingIncomeTaxRateBandDao>> GetSettingIncomeTaxRateBandsAsync(Guid? profileId);

        Task<SettingIncomeTaxRateBandDao> CreateSettingIncomeTaxRateBandAsync(SettingIncomeTaxRateBandDao settingIncomeTaxRateBandDao);

        Task<SettingIncomeTaxRateBandDao> UpdateSettingIncomeTaxRateBandAsync(SettingIncomeTaxRateBandDao settingIncomeTaxRateBandDao);

        Task<bool> DeleteSettingIncomeTaxRateBandAsync(Guid id);

        /// <summary>
        /// Takes a whole sequence in one call and returns a plain Task, so the caller gets no
        /// per-item result back.
        /// </summary>
        Task BulkInsert(IEnumerable<SettingIncomeTaxRateBandDao> list);
    }
}
