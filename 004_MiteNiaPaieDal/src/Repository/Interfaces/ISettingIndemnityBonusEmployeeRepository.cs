/*
 * Data-access contract for SettingIndemnityBonusEmployeeDao that adds read queries returning
 * exempt and journal indemnity projections; implementers must also support disposal.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Common.Pattern;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ISettingIndemnityBonusEmployeeRepository : IRepository<SettingIndemnityBonusEmployeeDao>, IDisposable
    {
        /// <summary>
        /// Every filter defaults to null, so a call with no arguments leaves all three unset.
        /// </summary>
        Task<List<SettingIndemnityBonusEmployeeDao>> GetAllAsync(Guid? bulletinId = null, Guid? employeeId = null, Guid? periodId = null);
        /// <summary>
        /// This query has no Async suffix and no defaults, though it still returns a Task.
        /// </summary>
        Task<List<ExemptDao>> GetExempts(Guid? employeeId, Guid? exerciceId);
        Task<List<JournalIndemnityDao>> GetJournalIndemnitiesAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? bulletinId = null, Guid? tagId = null);
        Task<List<SettingIndemnityBonusEmployeeDao>> GetAnnualIndemnitiesAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null);
    }
}
