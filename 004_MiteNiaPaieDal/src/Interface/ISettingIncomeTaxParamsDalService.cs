/*
 * Declares asynchronous list, create, update and delete operations for income-tax parameter
 * records, with the list filtered by a nullable profile id.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ISettingIncomeTaxParamsDalService
    {
        Task<List<SettingIncomeTaxParamsDao>> GetSettingIncomeTaxParamsAsync(Guid? profileId);

        Task<SettingIncomeTaxParamsDao> CreateSettingIncomeTaxParamsAsync(SettingIncomeTaxParamsDao incomeTaxParamsDao);

        /// <summary>
        /// Create and update each return a SettingIncomeTaxParamsDao to the caller.
        /// </summary>
        Task<SettingIncomeTaxParamsDao> UpdateSetingIncomeTaxParamsAsync(SettingIncomeTaxParamsDao incomeTaxParamsDao);

        Task<bool> DeleteSettingIncomeTaxParamsAsync(Guid id);
    }
}
