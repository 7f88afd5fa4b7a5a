/*
 * Declares the asynchronous data-access contract for EmployeeHomeLoanDao records. It offers a read
 * for one employee, create, update and delete by Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IEmployeeHomeLoanDalService
    {
        /// <summary>
        /// employeeId is a non-nullable Guid, so each read names one employee.
        /// </summary>
        Task<List<EmployeeHomeLoanDao>> GetEmployeeHomeLoansAsync(Guid employeeId);

        Task<EmployeeHomeLoanDao> CreateEmployeeHomeLoanAsync(EmployeeHomeLoanDao employeeHomeLoanDao);

        Task<EmployeeHomeLoanDao> UpdateEmployeeHomeLoanAsync(EmployeeHomeLoanDao employeeHomeLoanDao);

        Task<bool> DeleteEmployeeHomeLoanAsync(Guid id);
    }
}
