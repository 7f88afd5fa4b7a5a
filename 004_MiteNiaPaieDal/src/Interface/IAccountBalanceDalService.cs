/*
 * Async contract for account balances. It lists the balances of an optional bulletin, and creates,
 * updates or deletes single balances by id. It also fetches a journal account filtered by
 * exercise, period, employee or tag.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IAccountBalanceDalService
    {
        Task<List<AccountBalanceDao>> GetAccountBalancesAsync(Guid? bulletinId);
        Task<AccountBalanceDao> CreateAccountBalanceAsync(AccountBalanceDao accountBalanceDao);

        Task<AccountBalanceDao> UpdateAccountBalanceAsync(AccountBalanceDao accountBalanceDao);
        Task<Boolean> DeleteAccountBalanceAsync(Guid id);
        /// <summary>
        /// All four filters default to null, so callers may pass any subset of them.
        /// </summary>
        Task<AccountBalanceDao> GetJournalAccountAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null, Guid? tagId = null);
    }
}
