/*
 * Adds to the generic IRepository for CompanyDao a second delete-by-id operation that reports a
 * bool outcome.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ICompanyRepository : IRepository<CompanyDao>
    {
        Task<bool> DeleteForBackUpAsync(Guid id);
    }
}
