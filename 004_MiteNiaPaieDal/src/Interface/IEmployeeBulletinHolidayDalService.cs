/*
 * Declares the asynchronous data-access contract for EmployeeBulletinHolidayDao records. It offers
 * a read filtered by employee, bulletin and exercice, a BulkInsert for sequences, and
 * single-record create, update and delete by Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IEmployeeBulletinHolidayDalService
    {
        /// <summary>
        /// All three filters default to null and may be left out.
        /// </summary>
        Task<List<EmployeeBulletinHolidayDao>> GetEmployeeBulletinHolidaysAsync(Guid? employeeId = null,
            Guid? bulletinId = null, Guid? exerciceId = null);

        Task BulkInsert(IEnumerable<EmployeeBulletinHolidayDao> list);

        Task<EmployeeBulletinHolidayDao> CreateEmployeeBulletinHolidayAsync(
            EmployeeBulletinHolidayDao employeeBulletinHolidayDao);

        Task<EmployeeBulletinHolidayDao> UpdateEmployeeBulletinHolidayAsync(
            EmployeeBulletinHolidayDao employeeBulletinHolidayDao);

        Task<bool> DeleteEmployeeBulletinHolidayAsync(Guid id);
    }
}
