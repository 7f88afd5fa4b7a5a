/*
 * Adds to the generic IRepository a query listing CompanyBankDao records by a required,
 * non-nullable company id.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ICompanyBankRepository : IRepository<CompanyBankDao>
    {

        Task<List<CompanyBankDao>> GetByCompanyIdAsync(Guid companyId);
    }
}
