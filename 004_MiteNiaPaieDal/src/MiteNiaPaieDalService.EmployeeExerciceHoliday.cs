/*
 * Handles employee exercice holiday records: filtered read, bulk insert, create, update and
 * delete, all forwarded to _employeeExerciceHolidayRepository after Initialize has run. A
 * SqlException is traced with default(LProjectEnum) and turned into a plain Exception that keeps
 * just the message. No inner exception is attached, so the SQL error number and stack are not
 * passed on.
 */
using MiteNia.Common.Log;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Interface;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal
{
    public partial class MiteNiaPaieDalService
    {
        #region IEmployeeExerciceHolidayDalService implementation

        /// <summary>
        /// exerciceId has no default and must be supplied, though it may be null, while employeeId
        /// defaults to null. Both go to GetAllAsync in exercice-then-employee order.
        /// </summary>
        public async Task<List<EmployeeExerciceHolidayDao>> GetEmployeeExerciceHolidaysAsync(Guid? exerciceId, Guid? employeeId = null)
        {
            try
            {
                this.Initialize();
                return await this._employeeExerciceHolidayRepository.GetAllAsync(exerciceId, employeeId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// bulk insert for employeeExerciceHoliday
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public Task BulkInsert(IEnumerable<EmployeeExerciceHolidayDao> list)
        {
            try
            {
                this.Initialize();
                // The task is returned without await. Only a SqlException thrown synchronously by
                // DTBulkInsert is logged and wrapped here; one that faults the task surfaces at
                // the caller's await as a SqlException.
                return this._employeeExerciceHolidayRepository.DTBulkInsert(list);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<EmployeeExerciceHolidayDao> CreateEmployeeExerciceHolidayAsync(EmployeeExerciceHolidayDao employeeExerciceHolidayDao)
        {
            try
            {
                this.Initialize();
                // The result of CreateAsync becomes the Id of the caller's object, and that object
                // is returned as the result.
                employeeExerciceHolidayDao.Id = await this._employeeExerciceHolidayRepository.CreateAsync(employeeExerciceHolidayDao);
                return employeeExerciceHolidayDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<EmployeeExerciceHolidayDao> UpdateEmployeeExerciceHolidayAsync(EmployeeExerciceHolidayDao employeeExerciceHolidayDao)
        {
            try
            {
                this.Initialize();
                // The result is whatever UpdateAsync returns, which need not be the instance
                // passed in.
                return await this._employeeExerciceHolidayRepository.UpdateAsync(employeeExerciceHolidayDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteEmployeeExerciceHolidayAsync(Guid id)
        {
            try
            {
                this.Initialize();
                return await this._employeeExerciceHolidayRepository.DeleteAsync(id);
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
