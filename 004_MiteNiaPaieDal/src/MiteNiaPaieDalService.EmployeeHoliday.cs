/*
 * Reads, bulk-inserts, creates, updates and deletes employee holiday records through
 * _employeeHolidayRepository. Each method calls Initialize before reading the repository field and
 * catches only SqlException. It logs that exception under default(LProjectEnum) and rethrows a new
 * Exception built from the message alone.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using MiteNia.Common.Log;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Interface;

namespace MiteNia.Paie.Dal
{
    public partial class MiteNiaPaieDalService
    {
        #region EmployeeHoliday implementation

        /// <summary>
        /// The optional filters are exercice, employee and raison. raisonId is an int?, unlike the
        /// Guid? ids, and all three pass to GetAllAsync in declaration order.
        /// </summary>
        public async Task<List<EmployeeHolidayDao>> GetEmployeeHolidaysAsync(Guid? exerciceId = null, Guid? employeeId = null, int? raisonId = null)
        {
            try
            {
                this.Initialize();
                return await this._employeeHolidayRepository.GetAllAsync(exerciceId, employeeId, raisonId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// bulk insert for employeeHoliday
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public Task BulkInsert(IEnumerable<EmployeeHolidayDao> list)
        {
            try
            {
                this.Initialize();
                // Overload resolution picks this method when the sequence holds
                // EmployeeHolidayDao. Because the task is unawaited, a SqlException raised while
                // the insert runs is neither logged nor wrapped here.
                return this._employeeHolidayRepository.DTBulkInsert(list);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<EmployeeHolidayDao> CreateEmployeeHolidayAsync(EmployeeHolidayDao employeeHolidayDao)
        {
            try
            {
                this.Initialize();
                // The caller's instance is modified in place: its Id takes the key that
                // CreateAsync returns.
                employeeHolidayDao.Id = await this._employeeHolidayRepository.CreateAsync(employeeHolidayDao);
                return employeeHolidayDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<EmployeeHolidayDao> UpdateEmployeeHolidayAsync(EmployeeHolidayDao employeeHolidayDao)
        {
            try
            {
                this.Initialize();
                return await this._employeeHolidayRepository.UpdateAsync(employeeHolidayDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteEmployeeHolidayAsync(Guid id)
        {
            try
            {
                this.Initialize();
                // A SqlException here becomes a plain Exception, so a caller cannot tell a
                // database error from other failures by exception type.
                return await this._employeeHolidayRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        #endregion
    }
}
