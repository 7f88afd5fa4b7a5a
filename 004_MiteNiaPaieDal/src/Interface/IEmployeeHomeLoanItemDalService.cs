/*
 * Declares the asynchronous data-access contract for EmployeeHomeLoanItemDao records. It offers
 * create, update, delete by Guid, and a read filtered by loan, employee and a date window.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IEmployeeHomeLoanItemDalService
    {
        /// <summary>
        /// All four filters default to null. startDate and endDate are separate nullable DateTimes,
        /// so either end of the window may be left open by the caller.
        /// </summary>
        Task<List<EmployeeHomeLoanItemDao>> GetEmployeeHomeLoanItemsAsync(Guid? loanId = null,
            Guid? employeeId = null, DateTime? startDate = null, DateTime? endDate = null);

        Task<EmployeeHomeLoanItemDao> CreateEmployeeHomeLoanItemAsync(
            EmployeeHomeLoanItemDao employeeHomeLoanItemDao);

        Task<EmployeeHomeLoanItemDao> UpdateEmployeeHomeLoanItemAsync(
            EmployeeHomeLoanItemDao employeeHomeLoanItemDao);

        Task<bool> DeleteEmployeeHomeLoanItemAsync(Guid id);
    }
}
