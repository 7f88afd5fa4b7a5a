/*
 * Declares the asynchronous data-access contract for EmployeeExerciceHolidayDao records. It offers
 * a read by exercice and optionally by employee, a BulkInsert for sequences, and single-record
 * create, update and delete by Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IEmployeeExerciceHolidayDalService
    {
        /// <summary>
        /// exerciceId must be passed, even as null, while employeeId defaults to null.
        /// </summary>
        Task<List<EmployeeExerciceHolidayDao>> GetEmployeeExerciceHolidaysAsync(Guid? exerciceId, Guid? employeeId = null);

        Task BulkInsert(IEnumerable<EmployeeExerciceHolidayDao> list);

        Task<EmployeeExerciceHolidayDao> CreateEmployeeExerciceHolidayAsync(
            EmployeeExerciceHolidayDao employeeExerciceHolidayDao);

        Task<EmployeeExerciceHolidayDao> UpdateEmployeeExerciceHolidayAsync(
            EmployeeExerciceHolidayDao employeeExerciceHolidayDao);

        Task<bool> DeleteEmployeeExerciceHolidayAsync(Guid id);
    }
}
