/*
 * Declares the asynchronous data-access contract for EmployeeHolidayDao records. It offers create,
 * update, delete by Guid, and a read filtered by exercice, employee and raisonId.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IEmployeeHolidayDalService
    {
        /// <summary>
        /// All three filters default to null. raisonId is an int while the other two are Guids.
        /// </summary>
        Task<List<EmployeeHolidayDao>> GetEmployeeHolidaysAsync(Guid? exerciceId = null, Guid? employeeId = null, int? raisonId = null);

        Task<EmployeeHolidayDao> CreateEmployeeHolidayAsync(EmployeeHolidayDao employeeHolidayDao);

        Task<EmployeeHolidayDao> UpdateEmployeeHolidayAsync(EmployeeHolidayDao employeeHolidayDao);

        Task<bool> DeleteEmployeeHolidayAsync(Guid id);
    }
}
