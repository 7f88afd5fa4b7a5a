/*
 * Adds to the generic IRepository an EmployeeExerciceHolidayDao list query. The exerciceId must be
 * passed, while employeeId defaults to null.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IEmployeeExerciceHolidayRepository : IRepository<EmployeeExerciceHolidayDao>
    {
        Task<List<EmployeeExerciceHolidayDao>> GetAllAsync(Guid? exerciceId, Guid? employeeId = null);
    }
}
