/*
 * Declares the asynchronous data-access contract for EmployeeCategoryDao records: a list read with
 * no filter, plus create, update, and delete by Guid id returning a bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IEmployeeCategoryDalService
    {
        Task<List<EmployeeCategoryDao>> GetEmployeeCategorysAsync();

        Task<EmployeeCategoryDao> CreateEmployeeCategoryAsync(EmployeeCategoryDao employeeCategoryDao);

        Task<EmployeeCategoryDao> UpdateEmployeeCategoryAsync(EmployeeCategoryDao employeeCategoryDao);

        Task<bool> DeleteEmployeeCategoryAsync(Guid id);
    }
}
