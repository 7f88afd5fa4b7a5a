/*
 * Declares the asynchronous data-access contract for LoanDao records. It offers a filtered read,
 * single-record create, update and delete by Guid, and a BulkInsert for sequences.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ILoanDalService
    {
        /// <summary>
        /// All four filters default to null. notRefunded is a nullable bool, unlike the three Guid
        /// keys.
        /// </summary>
        Task<List<LoanDao>> GetLoansAsync(Guid? id = null, Guid? employeeId = null, bool? notRefunded = null, Guid? bulletinId = null);

        Task<LoanDao> CreateLoanAsync(LoanDao loanDao);

        Task<LoanDao> UpdateLoanAsync(LoanDao loanDao);

        Task<bool> DeleteLoanAsync(Guid id);

        Task BulkInsert(IEnumerable<LoanDao> list);
    }
}
