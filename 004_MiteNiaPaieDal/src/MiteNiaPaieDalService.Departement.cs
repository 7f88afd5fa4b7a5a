using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal
{
    public partial class MiteNiaPaieDalService
    {
        /// <summary>
        /// Get all Departement.
        /// </summary>
        /// <returns>
        /// List of Departement.
        /// </returns>
        public async Task<List<DepartementDao>> GetDepartementsAsync(Guid? companyId)
        {
            // Only SqlException is caught and rethrown as a plain Exception carrying its message;
            // the original type and stack trace are lost to callers. Other exceptions pass through
            // unchanged.
            try
            {
                Initialize();
                /// run operation
                return await this._departementRepository.GetAllAsync(companyId);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                // Callers must catch Exception, not SqlException, to handle database errors raised
                // by this service.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Create a bulk operation.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public Task BulkInsert(IEnumerable<DepartementDao> list)
        {
            // The method is not async, so only exceptions thrown while the task is being started
            // land in this catch. SQL errors that happen later surface as an unwrapped
            // SqlException on the returned task.
            try
            {
                Initialize();
                /// run operation
                return this._departementRepository.DTBulkInsert(list);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Create a new Departement.
        /// </summary>
        /// <param name="departementDao">Entity Departement.</param>
        /// <returns>
        /// Id of Departement.
        /// </returns>
        public async Task<DepartementDao> CreateDepartementAsync(DepartementDao departementDao)
        {
            try
            {
                Initialize();
                /// run operation
                departementDao.Id = await this._departementRepository.CreateAsync(departementDao);
                return departementDao;
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Update Departement.
        /// </summary>
        /// <param name="departementDao">Entity Departement.</param>
        /// <returns>
        /// Entity Departement.
        /// </returns>
        public async Task<DepartementDao> UpdateDepartementAsync(DepartementDao departementDao)
        {
            try
            {
                Initialize();
                /// run operation
                return await this._departementRepository.UpdateAsync(departementDao);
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
        /// <param name="id">Departement id.</param>
        /// <returns>
        /// True : a deleted record.
        /// False : no deleted records.
        /// </returns>
        public async Task<bool> DeleteDepartementAsync(Guid id)
        {
            try
            {
                Initialize();
                /// run operation
                return await this._departementRepository.DeleteAsync(id);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }
    }
}
