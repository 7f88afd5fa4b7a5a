/*
 * Deletes an employee bulletin by id, fetches its navigation record and bulk-inserts bulletins.
 * Each method calls Initialize and then forwards to _employeeBulletinRepository. A SqlException is
 * logged under default(LProjectEnum), the enum's zero value, and rethrown as a plain Exception
 * that holds only its message.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using MiteNia.Common.Log;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Interface;
using MiteNia.Paie.Dal.Repository;

namespace MiteNia.Paie.Dal
{
    public partial class MiteNiaPaieDalService
    {
        #region IEmployeeBulletinDalService implementation

        public async Task<bool> DeleteEmployeeBulletinAsync(Guid id)
        {
            try
            {
                this.Initialize();
                return await _employeeBulletinRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                // No inner exception is attached, so callers lose the SqlException type, its error
                // number and the original stack.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Récupérer la navigation du employeeBulletin
        /// </summary>
        /// <param name="bulletinId"></param>
        /// <returns></returns>
        public async Task<NavigationDao> GetEmployeeBulletinNavigation(Guid bulletinId)
        {
            try
            {
                this.Initialize();
                return await _employeeBulletinRepository.GetNavigation(bulletinId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// bulk insert for bullentins of employee
        /// </summary>
        /// <param name="employeeBulletins"></param>
        /// <returns></returns>
        public Task BulkInsert(IEnumerable<EmployeeBulletinDao> employeeBulletins)
        {
            try
            {
                this.Initialize();
                // The task is returned without await, so this catch only sees a SqlException
                // thrown before DTBulkInsert hands back its task. One raised while the insert runs
                // reaches the caller's await unlogged and still as a SqlException.
                return _employeeBulletinRepository.DTBulkInsert(employeeBulletins);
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
