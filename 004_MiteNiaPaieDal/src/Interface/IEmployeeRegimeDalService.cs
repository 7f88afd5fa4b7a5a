/*
 * Declares the asynchronous data-access contract for EmployeeRegimeDao records: a list read with
 * no filter, plus create, update, and delete by Guid id returning a bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IEmployeeRegimeDalService
    {
        Task<List<EmployeeRegimeDao>> GetEmployeeRegimesAsync();

        Task<EmployeeRegimeDao> CreateEmployeeRegimeAsync(EmployeeRegimeDao employeeRegimeDao);

        Task<EmployeeRegimeDao> UpdateEmployeeRegimeAsync(EmployeeRegimeDao employeeRegimeDao);

        Task<bool> DeleteEmployeeRegimeAsync(Guid id);
    }
}
