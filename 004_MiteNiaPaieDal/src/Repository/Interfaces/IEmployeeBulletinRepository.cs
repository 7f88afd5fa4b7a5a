/*
 * Extends the generic IRepository for EmployeeBulletinDao with list and annual queries and an
 * income-tax state query. It also adds a navigation lookup and two calls that change state.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IEmployeeBulletinRepository : IRepository<EmployeeBulletinDao>
    {
        /// <summary>
        /// The eight filters all default to null, so a call may give any subset of them.
        /// </summary>
        Task<List<EmployeeBulletinDao>> GetAllAsync(Guid? bulletinId = null, Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null, PaymentTypeEnumDao? type = null, int? order = null, bool? validation = null, Guid? tagId = null);
        Task<List<EmployeeBulletinDao>> GetAnnualByEmployeeAsync(Guid? employeeId, int? contractId, Guid? departementId, int? months, Guid? exerciceId, Guid? periodId, Guid? tagId);
        Task<List<IncomeTaxStateDao>> GetIncomeTaxStateAsync(Guid? employeeId, int? contractId,Guid? exerciceId, Guid? periodId);
        Task ValidateAsync(Guid? bulletinId, bool? validate = true);
        Task<NavigationDao> GetNavigation(Guid? bulletinId = null);
        /// <summary>
        /// This takes an array of ids, while ValidateAsync takes one nullable id. The flag of each
        /// defaults to true.
        /// </summary>
        Task EditAsync(Guid[] bulletinIds, bool? edit = true);
    }
}
