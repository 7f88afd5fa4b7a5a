using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Common.Log;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;

namespace MiteNia.Paie.Dal
{
    public partial class MiteNiaPaieDalService
    {
        /// <summary>
        /// Get all employee bulletin.
        /// </summary>
        /// <param name="bulletinId">employee bulletin id (optional)</param>
        /// <param name="exerciceId">Exercice id (optional)</param>
        /// <param name="periodId">period id (optional)</param>
        /// <param name="employeeId">employee id (optional)</param>
        /// <param name="type">
        ///   null : all,
        ///    0 : monthly bulletin,
        ///    1 : additional bulletin,
        ///    2 : supplementary monthly bulletin,
        ///    3 : freelance bulletin,
        ///    4 : exit monthly bulletin.
        /// </param>
        /// <param name="order">
        ///   0 : employeeId, exerciceId, periodId, paymentType.
        ///   1 : employee fullName, exercice date, period start date, paymentType.
        ///   2 : exercice date, period start date, paymentType, employee fullName.
        ///   3 : employeeId, exerciceId, periodId, paymentType, employee contract.
        ///   4 : employee fullName, exercice date, period start date, paymentType, employee contract.
        ///   5 : exercice date, period start date, paymentType, employee contract, employee fullName.
        /// </param>
        /// <returns>
        /// List of employee bulletin.
        /// </returns>
        public async Task<List<EmployeeBulletinDao>> GetEmployeeBulletinsAsync(
            Guid? bulletinId = null, Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null,
            PaymentTypeEnumDao? type = null, int? order = null, bool? validation = null, Guid? tagId = null)
        {
            // The order argument selects one of the sort orders listed above; values outside 0 to
            // 5 are passed to the repository as they are.
            try
            {
                Initialize();
                /// run operation
                return await _employeeBulletinRepository.GetAllAsync(bulletinId, exerciceId, periodId, employeeId, type, order, validation, tagId);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Get all employee bulletin.
        /// </summary>
        /// <param name="employeeId">employee bulletin employeeId (optional)</param>
        /// <param name="contractId">
        ///   null : all,
        ///   0 : all permanent employee,
        ///   1 : seasonal employee,
        ///   2 : contractual employee,
        ///   3 : coventioneel employee,
        ///   4 : journalist employee.
        /// </param>
        /// <param name="months">employee bulletin months (optional)</param>
        /// <returns>
        /// List of employee bulletin.
        /// </returns>
        public async Task<List<EmployeeBulletinDao>> GetAnnualEmployeeBulletinAsync(Guid? employeeId, int? contractId,
            Guid? departementId, int? months, Guid? exerciceId, Guid? periodId, Guid? tagId = null)
        {
            try
            {
                // The months argument and the other filters are passed to the repository
                // unchanged, so any range checking happens there.
                Initialize();
                /// run operation
                return await _employeeBulletinRepository.GetAnnualByEmployeeAsync(employeeId, contractId, departementId, months, exerciceId, periodId, tagId);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Get income tax state by employee.
        /// </summary>
        /// <param name="employeeId">employee bulletin employeeId (optional)</param>
        /// <param name="contractId">
        ///   null : all,
        ///   0 : all permanent employee,
        ///   1 : seasonal employee,
        ///   2 : contractual employee,
        ///   3 : coventioneel employee,
        ///   4 : journalist employee.
        /// </param>
        /// <returns>
        /// List of employee bulletin.
        /// </returns>
        public async Task<List<IncomeTaxStateDao>> GetIncomeTaxStateAsync(Guid? employeeId, int? contractId, Guid? exerciceId, Guid? periodId)
        {
            try
            {
                // Income-tax figures come straight from the repository, filtered by employee,
                // contract, exercise and period; a null filter means that filter is not applied,
                // as listed above.
                Initialize();
                /// run operation
                return await _employeeBulletinRepository.GetIncomeTaxStateAsync(employeeId, contractId, exerciceId, periodId);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Validate bulletin
        /// </summary>
        /// <param name="bulletinId"></param>
        /// <returns></returns>
        public async Task ValidateEmployeeBulletinAsync(Guid bulletinId, bool validate)
        {
            // The validate argument sets the bulletin's validation flag on or off; this method
            // only forwards the id and value.
            try
            {
                Initialize();
                /// run operation
                await _employeeBulletinRepository.ValidateAsync(bulletinId, validate);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Edit bulletin
        /// </summary>
        /// <param name="bulletinIds"></param>
        /// <returns></returns>
        public async Task EditBulletinsAsync(Guid[] bulletinIds, bool? edit = true)
        {
            // The edit argument defaults to true and may be null; it is passed on without any
            // checks, and so is the bulletinIds array, even when it is empty.
            try
            {
                Initialize();
                /// run operation
                await _employeeBulletinRepository.EditAsync(bulletinIds, edit);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Create a new employee bulletin.
        /// </summary>
        /// <param name="employeeBulletinDao">Entity employee bulletin.</param>
        /// <returns>
        /// Id of employee bulletin.
        /// </returns>
        public async Task<EmployeeBulletinDao> CreateEmployeeBulletinAsync(EmployeeBulletinDao employeeBulletinDao)
        {
            try
            {
                Initialize();
                /// run operation
                employeeBulletinDao.Id = await _employeeBulletinRepository.CreateAsync(employeeBulletinDao);
                return employeeBulletinDao;
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Update employee bulletin.
        /// </summary>
        /// <param name="employeeBulletinDao">Entity employee bulletin.</param>
        /// <returns>
        /// Entity employee bulletin.
        /// </returns>
        public async Task<EmployeeBulletinDao> UpdateEmployeeBulletinAsync(EmployeeBulletinDao employeeBulletinDao)
        {
            try
            {
                Initialize();
                /// run operation
                return await _employeeBulletinRepository.UpdateAsync(employeeBulletinDao);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }
    }
}
