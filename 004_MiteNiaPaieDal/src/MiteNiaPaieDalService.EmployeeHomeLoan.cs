/*
 * Lists, creates, updates and deletes employee home loans through _employeeHomeLoanRepository,
 * calling Initialize before every repository access. A SqlException is logged under
 * default(LProjectEnum) and rethrown as a plain Exception with only its message; other exceptions
 * are not caught.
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
        #region Loan

        /// <summary>
        /// employeeId is a non-nullable Guid, so a caller must always name an employee; Guid.Empty
        /// is forwarded like any other value.
        /// </summary>
        public async Task<List<EmployeeHomeLoanDao>> GetEmployeeHomeLoansAsync(Guid employeeId)
        {
            try
            {
                this.Initialize();
                return await this._employeeHomeLoanRepository.GetAllAsync(employeeId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<EmployeeHomeLoanDao> CreateEmployeeHomeLoanAsync(EmployeeHomeLoanDao employeeHomeLoanDao)
        {
            try
            {
                this.Initialize();

                // The key returned by CreateAsync is stored on the caller's object, and that same
                // object is the result.
                employeeHomeLoanDao.Id = await this._employeeHomeLoanRepository.CreateAsync(employeeHomeLoanDao);

                return employeeHomeLoanDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<EmployeeHomeLoanDao> UpdateEmployeeHomeLoanAsync(EmployeeHomeLoanDao employeeHomeLoanDao)
        {
            try
            {
                this.Initialize();
                // Returns the repository's object rather than the argument.
                return await this._employeeHomeLoanRepository.UpdateAsync(employeeHomeLoanDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteEmployeeHomeLoanAsync(Guid id)
        {
            try
            {
                this.Initialize();
                // The bool is the repository's answer, passed back unchanged.
                return await this._employeeHomeLoanRepository.DeleteAsync(id);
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
