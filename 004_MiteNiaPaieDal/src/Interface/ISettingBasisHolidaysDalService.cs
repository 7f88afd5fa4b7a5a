/*
 * Declares asynchronous list, create, update and delete operations for setting-basis holiday
 * records.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ISettingBasisHolidaysDalService
    {

        /// <summary>
        /// Other setting lists take a nullable profile id, but this one takes a non-nullable
        /// exercice id, so a value must be passed.
        /// </summary>
        Task<List<SettingBasisHolidaysDao>> GetSettingBasisHolidayssAsync(Guid exerciceId);

        Task<SettingBasisHolidaysDao> CreateSettingBasisHolidaysAsync(SettingBasisHolidaysDao settingBasisHolidaysDao);

        Task<SettingBasisHolidaysDao> UpdateSettingBasisHolidaysAsync(SettingBasisHolidaysDao settingBasisHolidaysDao);

        Task<bool> DeleteSettingBasisHolidaysAsync(Guid id);

    }
}
