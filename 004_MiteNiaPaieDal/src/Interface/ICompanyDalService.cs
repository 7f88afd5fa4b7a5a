/*
 * Declares the asynchronous data-access contract for CompanyDao records. It offers a read with an
 * optional id, create, update, and two separate delete operations, DeleteCompanyAsync and
 * DeleteCompanyForBackupAsync, each keyed by Guid and returning bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ICompanyDalService
    {
        Task<List<CompanyDao>> GetCompanysAsync(Guid? id = null);

        Task<CompanyDao> CreateCompanyAsync(CompanyDao companyDao);

        Task<CompanyDao> UpdateCompanyAsync(CompanyDao companyDao);

        Task<bool> DeleteCompanyAsync(Guid id);
        
        Task<bool> DeleteCompanyForBackupAsync(Guid id);
    }
}
