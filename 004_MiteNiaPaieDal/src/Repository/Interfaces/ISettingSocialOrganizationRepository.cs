/*
 * Data-access contract for SettingSocialOrganizationDao with a profile lookup and a state query
 * over a company and a date range; disposable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Common.Pattern;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ISettingSocialOrganizationRepository : IRepository<SettingSocialOrganizationDao>, IDisposable
    {
        Task<List<SettingSocialOrganizationDao>> GetAllByProfileAsync(Guid? profileId);
        /// <summary>
        /// The company and both date bounds are required; the organizme and employee filters are
        /// nullable but have no defaults.
        /// </summary>
        Task<List<OrganisationsStateDao>> GetOrganisationsStatesAsync(Guid companyId, DateTime from, DateTime to, Guid? organizmeId, Guid? employeeId);
    }

}
