/*
 * Adds to the generic IRepository for AccountBalanceDao one query that returns a single record.
 * Its four optional filters default to null.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IAccountBalanceRepository : IRepository<AccountBalanceDao>
    {
        Task<AccountBalanceDao> GetJournalAccountAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null, Guid? tagId = null);
    }
}
