/*
 * Declares the asynchronous data-access contract for LoanRefundDao records. It offers a read by
 * loan and bulletin, single-record create, update and delete, and a BulkInsert for sequences.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ILoanRefundDalService
    {
        /// <summary>
        /// Both filters default to null, so the method can be called with no arguments.
        /// </summary>
        Task<List<LoanRefundDao>> GetLoanRefundsAsync(Guid? loanId = null, Guid? bulletinId = null);

        Task<LoanRefundDao> CreateLoanRefundAsync(LoanRefundDao loanRefundDao);

        Task<LoanRefundDao> UpdateLoanRefundAsync(LoanRefundDao loanRefundDao);

        Task<bool> DeleteLoanRefundAsync(Guid id);

        Task BulkInsert(IEnumerable<LoanRefundDao> list);
    }
}
