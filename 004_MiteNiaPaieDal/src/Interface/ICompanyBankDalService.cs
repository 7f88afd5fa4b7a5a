/*
 * Declares the asynchronous data-access contract for CompanyBankDao records: a read scoped by
 * company, create, update and delete by Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ICompanyBankDalService
    {
        /// <summary>
        /// companyId is a non-nullable Guid, so a caller must always name a company.
        /// </summary>
        Task<List<CompanyBankDao>> GetCompanyBanksAsync(Guid companyId);

        Task<CompanyBankDao> CreateCompanyBankAsync(CompanyBankDao companyBankDao);

        Task<CompanyBankDao> UpdateCompanyBankAsync(CompanyBankDao companyBankDao);

        Task<bool> DeleteCompanyBankAsync(Guid id);
    }
}
