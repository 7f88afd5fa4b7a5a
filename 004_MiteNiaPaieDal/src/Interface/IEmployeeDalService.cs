/*
 * Declares the asynchronous data-access contract for employees. It offers a filtered list, a list
 * of employees without a bulletin for a period, payment type and order, BulkInsert, create,
 * update, delete, and navigation data for one employee.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IEmployeeDalService
    {
        /// <summary>
        /// All filters default to null, except details, a plain bool that defaults to false.
        /// keyWords is a string, unlike the id filters.
        /// </summary>
        Task<List<EmployeeDao>> GetEmployeesAsync(string keyWords = null, Guid? companyId = null, Guid? employeeId = null, int? contractId = null,
            Guid? departementId = null, Guid? functionId = null, EmployeeSituationEnumDao? situationId = null, bool details = false);

        /// <summary>
        /// None of the four parameters has a default, so each must be passed, even if only as null.
        /// </summary>
        Task<List<EmployeeDao>> GetEmployeesWithOutBulletinAsync(Guid? periodId, PaymentTypeEnumDao? type,
            int? order, Guid? companyId);

        Task BulkInsert(IEnumerable<EmployeeDao> employees);

        Task<EmployeeDao> CreateEmployeeAsync(EmployeeDao employeeDao);

        Task<EmployeeDao> UpdateEmployeeAsync(EmployeeDao employeeDao);

        Task<bool> DeleteEmployeeAsync(Guid id);

        Task<NavigationDao> GetEmployeeNavigation(Guid employeeId);
    }
}
