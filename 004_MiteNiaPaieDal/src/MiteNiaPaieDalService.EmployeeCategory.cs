/*
 * Lists, creates, updates and deletes employee categories through _employeeCategoryRepository,
 * calling Initialize before each repository call. A SqlException is logged under
 * default(LProjectEnum) and rethrown as a plain Exception with only its message, so callers cannot
 * catch SqlException from these methods.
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
        #region IEmployeeCategoryDalService implementation

        public async Task<List<EmployeeCategoryDao>> GetEmployeeCategorysAsync()
        {
            try
            {
                this.Initialize();
                // GetAllAsync receives a literal null, so this method offers no filter and returns
                // whatever list the repository builds for that argument.
                return await this._employeeCategoryRepository.GetAllAsync(null);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<EmployeeCategoryDao> CreateEmployeeCategoryAsync(EmployeeCategoryDao employeeCategoryDao)
        {
            try
            {
                this.Initialize();
                // Id is set on the passed instance from the key the repository returns, and that
                // same instance is returned rather than a new copy.
                employeeCategoryDao.Id = await _employeeCategoryRepository.CreateAsync(employeeCategoryDao);
                return employeeCategoryDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<EmployeeCategoryDao> UpdateEmployeeCategoryAsync(EmployeeCategoryDao employeeCategoryDao)
        {
            try
            {
                this.Initialize();
                return await this._employeeCategoryRepository.UpdateAsync(employeeCategoryDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteEmployeeCategoryAsync(Guid id)
        {
            try
            {
                this.Initialize();
                // The bool comes straight from the repository; this layer adds no check that the
                // id exists.
                return await this._employeeCategoryRepository.DeleteAsync(id);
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
