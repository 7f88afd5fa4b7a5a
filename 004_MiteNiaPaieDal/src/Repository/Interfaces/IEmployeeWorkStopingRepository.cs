/*
 * Adds to the generic IRepository an EmployeeWorkStopingDao list query. The companyId must be
 * passed, while the employee, bulletin and situation filters default to null.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IEmployeeWorkStopingRepository : IRepository<EmployeeWorkStopingDao>
    {
        Task<List<EmployeeWorkStopingDao>> GetAllAsync(Guid? companyId, Guid? employeeId = null, Guid? bulletinId = null, int? situationId = null);
    }
}
