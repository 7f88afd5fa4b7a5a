/*
 * Declares asynchronous operations on per-employee indemnity-bonus records: a filtered list, a
 * bulk insert, and single-record create, update and delete.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ISettingIndemnityBonusEmployeeDalService
    {
        /// <summary>
        /// The bulletin, employee and period filters all default to null, so any of them may be
        /// omitted.
        /// </summary>
        Task<List<SettingIndemnityBonusEmployeeDao>> GetSettingIndemnityBonusEmployeesAsync(Guid? bulletinId = null, Guid? employeeId = null, Guid? periodId = null);
        Task BulkInsert(IEnumerable<SettingIndemnityBonusEmployeeDao> list);

        Task<SettingIndemnityBonusEmployeeDao> CreateSettingIndemnityBonusEmployeeAsync(SettingIndemnityBonusEmployeeDao settingIndemnityBonusEmployeeDao);

        Task<SettingIndemnityBonusEmployeeDao> UpdateSettingIndemnityBonusEmployeeAsync(SettingIndemnityBonusEmployeeDao settingIndemnityBonusEmployeeDao);

        Task<bool> DeleteSettingIndemnityBonusEmployeeAsync(Guid id);
    }
}
