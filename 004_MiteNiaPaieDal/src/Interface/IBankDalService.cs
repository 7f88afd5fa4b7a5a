/*
 * Declares the asynchronous data-access contract for BankDao records: a list read with no filter,
 * plus create, update and delete by Guid id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IBankDalService
    {
        Task<List<BankDao>> GetBanksAsync();

        Task<BankDao> CreateBankAsync(BankDao bankDao);

        Task<BankDao> UpdateBankAsync(BankDao bankDao);

        Task<bool> DeleteBankAsync(Guid id);
    }
}
