/*
 * Extends the generic IRepository for EmployeeDao with filtered listing and a list of employees
 * without a bulletin. It also adds tag read and write calls, a navigation lookup and bulk tag
 * insertion.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IEmployeeRepository : IRepository<EmployeeDao>
    {
        /// <summary>
        /// The seven filters, from a keyword string to a situation enum, all default to null.
        /// </summary>
        Task<List<EmployeeDao>> GetAllAsync(string keyWords = null, Guid? companyId = null, Guid? employeeId = null, int? contractId = null, Guid? departementId = null, Guid? functionId = null, EmployeeSituationEnumDao? situationId = null);
        Task<List<EmployeeDao>> GetAllWithOutBulletinAsync(Guid? periodId = null, PaymentTypeEnumDao? type = null, int? order = null, Guid? companyId = null);
        Task AddTags(Guid employeeId, Guid[] tags);
        Task<Guid[]> GetTags(Guid employeeId);
        Task<NavigationDao> GetNavigation(Guid? employeeId = null);
        Task TagsBulkInsert(IEnumerable<EmployeeSelTag> tags);
    }
}
