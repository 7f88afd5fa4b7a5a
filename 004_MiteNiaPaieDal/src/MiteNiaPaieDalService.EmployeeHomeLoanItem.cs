/*
 * Reads, creates, updates and deletes the items of employee home loans via
 * _employeeHomeLoanItemRepository. Each method runs Initialize first and then forwards to the
 * repository. A SqlException is logged with default(LProjectEnum) and replaced by a plain
 * Exception that carries its message but no inner exception.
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
        #region EmployeeHomeLoanItem

        /// <summary>
        /// There are four optional filters, each defaulting to null: loan, employee, start date and
        /// end date, handed to GetAllAsync in that order. The two Guid? parameters share a type, as
        /// do the two DateTime? parameters, so swapping either pair would still compile.
        /// </summary>
        public async Task<List<EmployeeHomeLoanItemDao>> GetEmployeeHomeLoanItemsAsync(Guid? loanId = null, Guid? employeeId = null, DateTime? startDate = null, DateTime? endDate = null)
        {
            try
            {
                this.Initialize();
                return await this._employeeHomeLoanItemRepository.GetAllAsync(loanId, employeeId, startDate, endDate);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<EmployeeHomeLoanItemDao> CreateEmployeeHomeLoanItemAsync(EmployeeHomeLoanItemDao employeeHomeLoanItemDao)
        {
            try
            {
                this.Initialize();

                // Id is overwritten on the passed instance with the key CreateAsync returns, and
                // the argument itself is returned.
                employeeHomeLoanItemDao.Id = await this._employeeHomeLoanItemRepository.CreateAsync(employeeHomeLoanItemDao);

                return employeeHomeLoanItemDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<EmployeeHomeLoanItemDao> UpdateEmployeeHomeLoanItemAsync(EmployeeHomeLoanItemDao employeeHomeLoanItemDao)
        {
            try
            {
                this.Initialize();
                return await this._employeeHomeLoanItemRepository.UpdateAsync(employeeHomeLoanItemDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteEmployeeHomeLoanItemAsync(Guid id)
        {
            try
            {
                this.Initialize();
                // The result is the repository's bool, unchanged.
                return await this._employeeHomeLoanItemRepository.DeleteAsync(id);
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
