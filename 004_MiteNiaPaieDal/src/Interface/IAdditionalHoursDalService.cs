/*
 * Async contract for additional-hours lines. It queries by optional bulletin, exercise and
 * employee ids, inserts many lines at once through BulkInsert, and creates, updates or deletes
 * single lines.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IAdditionalHoursDalService
    {       

        Task<List<AdditionalHoursDao>> GetAdditionalHourssAsync(Guid? bulletinId, Guid? exerciceId, Guid? employeeId);
        Task BulkInsert(IEnumerable<AdditionalHoursDao> list);


        Task<AdditionalHoursDao> CreateAdditionalHoursAsync(AdditionalHoursDao additionalHoursDao);

        Task<AdditionalHoursDao> UpdateAdditionalHoursAsync(AdditionalHoursDao additionalHoursDao);
        /// <summary>
        /// Deletion takes only the line's Guid and returns a Boolean result.
        /// </summary>
        Task<Boolean> DeleteAdditionalHoursAsync(Guid id);
    }
}
