/*
 * Declares the asynchronous data-access contract for EmployeeWorkStopingDao records. It offers a
 * read scoped by company, a BulkInsert for sequences, and single-record create, update and delete
 * by Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IEmployeeWorkStopingDalService
    {
        /// <summary>
        /// companyId is a required non-nullable Guid. employeeId, bulletinId and the int
        /// situationId default to null and may be left out.
        /// </summary>
        Task<List<EmployeeWorkStopingDao>> GetEmployeeWorkStopingsAsync(Guid companyId, Guid? employeeId = null, 
            Guid? bulletinId = null, int? situationId = null);

        Task BulkInsert(IEnumerable<EmployeeWorkStopingDao> list);

        Task<EmployeeWorkStopingDao> CreateEmployeeWorkStopingAsync(EmployeeWorkStopingDao employeeWorkStopingDao);

        Task<EmployeeWorkStopingDao> UpdateEmployeeWorkStopingAsync(EmployeeWorkStopingDao employeeWorkStopingDao);

        Task<bool> DeleteEmployeeWorkStopingAsync(Guid id);
    }
}
