using MiteNia.Common.Log;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Interface;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
// References des classes relatives aux contrats du web service et aux entités


namespace MiteNia.Paie.Dal
{
    public partial class MiteNiaPaieDalService : ILoanRefundDalService
    {

        /// <summary>
        /// The repository task is returned without being awaited, so a SqlException thrown while
        /// the insert runs reaches the caller unlogged and unwrapped; only a synchronous throw from
        /// Initialize or DTBulkInsert is caught here.
        /// </summary>
        public Task BulkInsert(IEnumerable<LoanRefundDao> list)
        {
            try
            {
                Initialize();
                return _loanRefundRepository.DTBulkInsert(list);
            }
            catch (SqlException ex)
            {
                // Logging happens before rethrowing because the new exception keeps only the
                // message, losing the SqlException type, error number and stack trace.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                // Callers catching SqlException will not see it; they receive a plain Exception
                // carrying the same message text.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Creates a new ILoanRefund object 
        /// </summary>
        /// <param name="loanRefundDao">Data to hold for the new object</param>
        /// <returns>The newly created entity with its id</returns>
        public async Task<LoanRefundDao> CreateLoanRefundAsync(LoanRefundDao loanRefundDao)
        {
            try
            {
                Initialize();

                // The id returned by the repository is written back onto the caller's object, so
                // the argument itself is mutated and then returned.
                loanRefundDao.Id = await _loanRefundRepository.CreateAsync(loanRefundDao);
                return loanRefundDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Updates an existing ILoanRefund object with the supplied data.
        /// </summary>
        /// <param name="loanRefundDao">Data to update on the object (the id is mandatory !)</param>
        public async Task<LoanRefundDao> UpdateLoanRefundAsync(LoanRefundDao loanRefundDao)
        {
            try
            {
                Initialize();
                // The returned object is whatever the repository gives back, not necessarily the
                // instance passed in.
                return await _loanRefundRepository.UpdateAsync(loanRefundDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Deletes an existing ILoanRefund object with the supplied id.
        /// </summary>
        /// <param name="id">id of data to delete on the entities table</param>
        public async Task<bool> DeleteLoanRefundAsync(Guid id)
        {
            try
            {
                Initialize();
                // Returns the repository's bool unchanged; nothing here throws when no row matches
                // the id.
                return await _loanRefundRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

    }
}
