/*
 * Declares the asynchronous data-access contract for EmployeeTagDao records: a list read with no
 * filter, plus create, update, and delete by Guid id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IEmployeeTagDalService
    {
        Task<List<EmployeeTagDao>> GetEmployeeTagsAsync();

        Task<EmployeeTagDao> CreateEmployeeTagAsync(EmployeeTagDao employeeTagDao);

        Task<EmployeeTagDao> UpdateEmployeeTagAsync(EmployeeTagDao employeeTagDao);

        Task<bool> DeleteEmployeeTagAsync(Guid id);
    }
}
