/*
 * Adds to the generic IRepository an EmployeeHolidayDao list query whose exercice, employee and
 * raisonId filters all default to null.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IEmployeeHolidayRepository : IRepository<EmployeeHolidayDao>
    {
        Task<List<EmployeeHolidayDao>> GetAllAsync(Guid? exerciceId = null, Guid? employeeId = null, int? raisonId = null);
    }
}
