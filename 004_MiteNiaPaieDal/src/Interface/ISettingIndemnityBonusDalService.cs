/*
 * Declares asynchronous operations on indemnity-bonus settings: a per-profile list, create,
 * update, delete and bulk insert. It also declares three read-only queries that return other DAO
 * types.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ISettingIndemnityBonusDalService
    {


        Task<List<SettingIndemnityBonusDao>> GetSettingIndemnityBonussAsync(Guid? profileId);

        Task<SettingIndemnityBonusDao> CreateSettingIndemnityBonusAsync(SettingIndemnityBonusDao settingIndemnityBonusDao);

        Task<SettingIndemnityBonusDao> UpdateSettingIndemnityBonusAsync(SettingIndemnityBonusDao settingIndemnityBonusDao);

        /// <summary>
        /// All three filters default to null, so a call may give any subset of them. The rows come
        /// back as SettingIndemnityBonusEmployeeDao, not as setting rows.
        /// </summary>
        Task<List<SettingIndemnityBonusEmployeeDao>> GetAnnualIndemnitiesAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null);

        Task<bool> DeleteSettingIndemnityBonusAsync(Guid id);

        Task BulkInsert(IEnumerable<SettingIndemnityBonusDao> list);

        /// <summary>
        /// Both ids are nullable but have no default, so each call must pass both explicitly.
        /// </summary>
        Task<List<ExemptDao>> GetIndmnityBonusExempts(Guid? employeeId, Guid? exerciceId);
        /// <summary>
        /// The four filters all default to null, and the results are JournalIndemnityDao rows.
        /// </summary>
        Task<List<JournalIndemnityDao>> GetJournalIndemnitiesAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? bulletinId = null, Guid? tagId = null);
    }
}
