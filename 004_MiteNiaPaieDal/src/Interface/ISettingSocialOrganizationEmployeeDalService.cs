/*
 * Declares asynchronous operations on per-employee social-organization records: a list by nullable
 * employee id, bulk insert, create, update and delete. It adds two report queries.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ISettingSocialOrganizationEmployeeDalService
    {
        Task<List<SettingSocialOrganizationEmployeeDao>> GetSettingSocialOrganizationEmployeesAsync(Guid? employeeId);

        Task BulkInsert(IEnumerable<SettingSocialOrganizationEmployeeDao> list);

        Task<SettingSocialOrganizationEmployeeDao> CreateSettingSocialOrganizationEmployeeAsync(SettingSocialOrganizationEmployeeDao settingSocialOrganizationEmployeeDao);

        Task<SettingSocialOrganizationEmployeeDao> UpdateSettingSocialOrganizationEmployeeAsync(SettingSocialOrganizationEmployeeDao settingSocialOrganizationEmployeeDao);

        Task<bool> DeleteSettingSocialOrganizationEmployeeAsync(Guid id);
        /// <summary>
        /// All four filters default to null, and the results are JournalSocialDao rows.
        /// </summary>
        Task<List<JournalSocialDao>> GetJournalSocialsAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? bulletinId = null, Guid? tagId = null);
        /// <summary>
        /// Follows the same optional-filter pattern with exercice, period and employee, but returns
        /// SettingSocialOrganizationEmployeeDao rows.
        /// </summary>
        Task<List<SettingSocialOrganizationEmployeeDao>> GetAnnualSocialsAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null);
    }
}
