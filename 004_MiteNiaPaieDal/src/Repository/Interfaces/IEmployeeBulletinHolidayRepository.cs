/*
 * Adds to the generic IRepository an EmployeeBulletinHolidayDao list query whose employee,
 * bulletin and exercice filters all default to null.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IEmployeeBulletinHolidayRepository : IRepository<EmployeeBulletinHolidayDao>
    {
        Task<List<EmployeeBulletinHolidayDao>> GetAllAsync(Guid? employeeId = null, Guid? bulletinId = null, Guid? exerciceId = null);
    }
}
