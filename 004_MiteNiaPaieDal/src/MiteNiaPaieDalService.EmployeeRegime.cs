/*
 * Lists, creates and updates employee regimes through _employeeRegimeRepository, calling
 * Initialize before each repository access. Unlike the sibling partial files of this class, a
 * SqlException is logged under LProjectEnum.PAIE_DAL rather than default(LProjectEnum). It is then
 * rethrown as a plain Exception with only its message.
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
        #region EmployeeRegime

        public async Task<List<EmployeeRegimeDao>> GetEmployeeRegimesAsync()
        {
            try
            {
                this.Initialize();
                // A literal null is the only argument to GetAllAsync, so callers have no way to
                // filter.
                return await this._employeeRegimeRepository.GetAllAsync(null);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<EmployeeRegimeDao> CreateEmployeeRegimeAsync(EmployeeRegimeDao employeeRegimeDao)
        {
            try
            {
                this.Initialize();

                // The new key goes onto the caller's instance, which is then returned.
                employeeRegimeDao.Id = await this._employeeRegimeRepository.CreateAsync(employeeRegimeDao);

                return employeeRegimeDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<EmployeeRegimeDao> UpdateEmployeeRegimeAsync(EmployeeRegimeDao employeeRegimeDao)
        {
            try
            {
                this.Initialize();
                // Returns whatever UpdateAsync yields rather than the argument.
                return await this._employeeRegimeRepository.UpdateAsync(employeeRegimeDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        #endregion
    }
}
