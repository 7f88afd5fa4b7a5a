/*
 * Declares asynchronous list, create, update, delete and bulk-insert operations for
 * social-organization settings. It adds a state query that returns OrganisationsStateDao rows.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ISettingSocialOrganizationDalService
    {
        Task<List<SettingSocialOrganizationDao>> GetSettingSocialOrganizationsAsync(Guid? profileId);

        Task<SettingSocialOrganizationDao> CreateSettingSocialOrganizationAsync(SettingSocialOrganizationDao settingSocialOrganizationDao);

        Task<SettingSocialOrganizationDao> UpdateSettingSocialOrganizationAsync(SettingSocialOrganizationDao settingSocialOrganizationDao);

        Task<bool> DeleteSettingSocialOrganizationAsync(Guid id);

        Task BulkInsert(IEnumerable<SettingSocialOrganizationDao> list);
        /// <summary>
        /// The company id and the from and to dates are required. The organizme and employee
        /// filters default to null and may be left out.
        /// </summary>
        Task<List<OrganisationsStateDao>> GetOrganisationsStatesAsync(Guid companyId, DateTime from, DateTime to, Guid? organizmeId = null, Guid? employeeId = null);
    }
}
