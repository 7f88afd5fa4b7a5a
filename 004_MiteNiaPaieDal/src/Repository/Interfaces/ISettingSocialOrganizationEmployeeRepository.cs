/*
 * Data-access contract for SettingSocialOrganizationEmployeeDao adding two reads, journal social
 * projections and annual records, each filterable by optional ids; disposable after use.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Common.Pattern;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ISettingSocialOrganizationEmployeeRepository : IRepository<SettingSocialOrganizationEmployeeDao>, IDisposable
    {
        /// <summary>
        /// All four filters default to null, in the same order as GetJournalIndemnitiesAsync in the
        /// indemnity employee contract.
        /// </summary>
        Task<List<JournalSocialDao>> GetJournalSocialsAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? bulletinId = null, Guid? tagId = null);
        Task<List<SettingSocialOrganizationEmployeeDao>> GetAnnualSocialsAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null);
    }
}
