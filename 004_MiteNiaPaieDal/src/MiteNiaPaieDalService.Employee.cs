using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Dal.Repository;

namespace MiteNia.Paie.Dal
{
    public partial class MiteNiaPaieDalService
    {
        /// <summary>
        /// Get all employee.
        /// </summary>
        /// <param name="employeeId">employee id (optional)</param>
        /// <param name="contractId">
        ///   null : All employees,
        ///   0 : All permanent employee (contracts),
        ///   1 : All seasonal employee (contracts),
        ///   2 : All contractual employees,
        ///   3 : All conventional employee,
        ///   4 : All journalist.
        /// </param>
        /// <param name="functionId">function id (optional)</param>
        /// <param name="situationId">situation id (optional)</param>
        /// <returns>
        /// List of employee.
        /// </returns>
        public async Task<List<EmployeeDao>> GetEmployeesAsync(string keyWords = null, Guid? companyId = null, Guid? employeeId = null, int? contractId = null,
            Guid? departementId = null, Guid? functionId = null, EmployeeSituationEnumDao? situationId = null, bool details = false)
        {
            try
            {
                this.Initialize();
                /// run operation
                var result = await _employeeRepository.GetAllAsync(keyWords, companyId, employeeId, contractId, departementId, functionId, situationId);

                if (details && result != null)
                {
                    foreach (var emp in result)
                    {
                        // Tags are fetched one employee at a time, one query per employee, only
                        // when details is true; when details is false, Tags is left as the
                        // repository filled it.
                        emp.Tags = await this._employeeRepository.GetTags(emp.Id);
                    }
                }

                return result;
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Get List of employee not has a bulletin.
        /// </summary>
        /// <returns>
        /// List of employee.
        /// </returns>
        public async Task<List<EmployeeDao>> GetEmployeesWithOutBulletinAsync(Guid? periodId, PaymentTypeEnumDao? type, int? order, Guid? companyId)
        {
            try
            {
                Initialize();
                /// run operation
                return await _employeeRepository.GetAllWithOutBulletinAsync(periodId, type, order, companyId);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Create a bulk operation.
        /// </summary>
        /// <param name="employees"></param>
        /// <returns></returns>
        public async Task BulkInsert(IEnumerable<EmployeeDao> employees)
        {
            try
            {
                // Employees are inserted before their tags so that each tag row refers to an
                // employee row that already exists.
                Initialize();
                /// run operation
                await _employeeRepository.DTBulkInsert(employees);

                /// employee Tags
                var tags = employees?.SelectMany(emp => (emp?.Tags ?? new Guid[] { }).Select(tag => new EmployeeSelTag(tag, emp.Id))).ToList();

                // The tag list is null when employees is null, and empty when no employee has
                // tags; in both cases the tag insert is skipped.
                if (!tags.IsNullOrEmpty())
                    await this._employeeRepository.TagsBulkInsert(tags);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Create a new employee.
        /// </summary>
        /// <param name="employeeDao">Entity employee.</param>
        /// <returns>
        /// Id of employee.
        /// </returns>
        public async Task<EmployeeDao> CreateEmployeeAsync(EmployeeDao employeeDao)
        {
            try
            {
                Initialize();
                /// run operation
                employeeDao.Id = await _employeeRepository.CreateAsync(employeeDao);
                await _employeeRepository.AddTags(employeeDao.Id, employeeDao.Tags);
                return employeeDao;
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Update employee.
        /// </summary>
        /// <param name="employeeDao">Entity employee.</param>
        /// <returns>
        /// Entity employee.
        /// </returns>
        public async Task<EmployeeDao> UpdateEmployeeAsync(EmployeeDao employeeDao)
        {
            try
            {
                Initialize();

                // Tags are written before the employee row is updated, so if the update then fails
                // the tag changes are already stored.
                await _employeeRepository.AddTags(employeeDao.Id, employeeDao.Tags);
                /// run operation
                return await _employeeRepository.UpdateAsync(employeeDao);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Delete a record from database.
        /// </summary>
        /// <param name="id">employee id.</param>
        /// <returns>
        /// True : a deleted record.
        /// False : no deleted records.
        /// </returns>
        public async Task<bool> DeleteEmployeeAsync(Guid id)
        {
            try
            {
                Initialize();
                /// run operation
                return await _employeeRepository.DeleteAsync(id);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Get Employee navigation
        /// </summary>
        /// <param name="employeeId"></param>
        /// <returns></returns>
        public async Task<NavigationDao> GetEmployeeNavigation(Guid employeeId)
        {
            try
            {
                this.Initialize();
                /// run operation
                return await this._employeeRepository.GetNavigation(employeeId);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }
    }
}
