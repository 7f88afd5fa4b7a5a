/*
 * Declares the asynchronous data-access contract for employee bulletins. Besides create, update,
 * delete and BulkInsert, it offers several read shapes: a filtered list, an annual view, and
 * income tax state rows. It also sets one bulletin's validation, sets an edit flag on several
 * bulletins at once, and returns navigation data for one bulletin.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IEmployeeBulletinDalService
    {
        /// <summary>
        /// All eight filters default to null, so a call may pass only the ones it needs by name.
        /// </summary>
        Task<List<EmployeeBulletinDao>> GetEmployeeBulletinsAsync(Guid? bulletinId = null, Guid? exerciceId = null,
            Guid? periodId = null, Guid? employeeId = null, PaymentTypeEnumDao? type = null,
            int? order = null, bool? validation = null, Guid? tagId = null);

        /// <summary>
        /// contractId and months are int filters while the other keys are Guids, and none of the
        /// seven has a default.
        /// </summary>
        Task<List<EmployeeBulletinDao>> GetAnnualEmployeeBulletinAsync(Guid? employeeId,
            int? contractId, Guid? departementId, int? months, Guid? exerciceId, Guid? periodId, Guid? tagId);

        /// <summary>
        /// Returns IncomeTaxStateDao rows rather than EmployeeBulletinDao objects.
        /// </summary>
        Task<List<IncomeTaxStateDao>> GetIncomeTaxStateAsync(Guid? employeeId, int? contractId, Guid? exerciceId, Guid? periodId);

        Task<EmployeeBulletinDao> CreateEmployeeBulletinAsync(EmployeeBulletinDao employeeBulletinDao);

        Task<EmployeeBulletinDao> UpdateEmployeeBulletinAsync(EmployeeBulletinDao employeeBulletinDao);

        Task ValidateEmployeeBulletinAsync(Guid bulletinId, bool validate);

        /// <summary>
        /// edit is a nullable bool that defaults to true, so passing only the id array uses true.
        /// </summary>
        Task EditBulletinsAsync(Guid[] bulletinIds, bool? edit = true);

        Task<bool> DeleteEmployeeBulletinAsync(Guid id);

        Task<NavigationDao> GetEmployeeBulletinNavigation(Guid bulletinId);

        Task BulkInsert(IEnumerable<EmployeeBulletinDao> employeeBulletins);
    }
}
