/*
 * Reads, bulk-inserts, creates, updates and deletes employee bulletin holiday records through
 * _employeeBulletinHolidayRepository. Every method first calls Initialize, so it runs before the
 * repository field is read, and then forwards its arguments unchanged. A SqlException is logged
 * via Logger.TraceLog with default(LProjectEnum) and replaced by a plain Exception carrying only
 * its message. Other exception types pass through untouched.
 */
using MiteNia.Common.Log;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Interface;
using MiteNia.Paie.Dal.Repository;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal
{
    public partial class MiteNiaPaieDalService
    {
        #region IEmployeeBulletinHolidayDalService implementation

        /// <summary>
        /// All three filters default to null and go to GetAllAsync in the same order: employee,
        /// bulletin, exercice. Keep that order if either signature changes, because all three are
        /// Guid? and a swap would still compile.
        /// </summary>
        public async Task<List<EmployeeBulletinHolidayDao>> GetEmployeeBulletinHolidaysAsync(Guid? employeeId = default, Guid? bulletinId = default, Guid? exerciceId = default)
        {
            try
            {
                this.Initialize();
                return await this._employeeBulletinHolidayRepository.GetAllAsync(employeeId, bulletinId, exerciceId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// bulk insert for employeeBulletinHoilday
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public Task BulkInsert(IEnumerable<EmployeeBulletinHolidayDao> list)
        {
            try
            {
                this.Initialize();
                // This overloads the other BulkInsert methods of this class by element type.
                // Because the task is returned unawaited, a SqlException raised after DTBulkInsert
                // starts its work escapes this catch.
                return this._employeeBulletinHolidayRepository.DTBulkInsert(list);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<EmployeeBulletinHolidayDao> CreateEmployeeBulletinHolidayAsync(EmployeeBulletinHolidayDao employeeBulletinHolidayDao)
        {
            try
            {
                this.Initialize();
                // The key returned by the repository is written onto the caller's own instance,
                // and that instance is returned, so the argument is mutated. If CreateAsync
                // throws, Id is left as it was.
                employeeBulletinHolidayDao.Id = await this._employeeBulletinHolidayRepository.CreateAsync(employeeBulletinHolidayDao);
                return employeeBulletinHolidayDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<EmployeeBulletinHolidayDao> UpdateEmployeeBulletinHolidayAsync(EmployeeBulletinHolidayDao employeeBulletinHolidayDao)
        {
            try
            {
                this.Initialize();
                return await this._employeeBulletinHolidayRepository.UpdateAsync(employeeBulletinHolidayDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteEmployeeBulletinHolidayAsync(Guid id)
        {
            try
            {
                this.Initialize();
                return await this._employeeBulletinHolidayRepository.DeleteAsync(id);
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
