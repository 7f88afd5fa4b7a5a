/*
 * Declares the asynchronous data-access contract for CompanyExerciceDao records. It offers a read
 * by company with an optional current flag, a BulkInsert for sequences, and single-record create,
 * update and delete.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ICompanyExerciceDalService
    {
        /// <summary>
        /// companyId has no default and must be passed, even as null. current is a nullable bool
        /// that may be left out.
        /// </summary>
        Task<List<CompanyExerciceDao>> GetCompanyExercicesAsync(Guid? companyId, bool? current = null);

        Task BulkInsert(IEnumerable<CompanyExerciceDao> list);

        Task<CompanyExerciceDao> CreateCompanyExerciceAsync(CompanyExerciceDao companyExerciceDao);

        Task<CompanyExerciceDao> UpdateCompanyExerciceAsync(CompanyExerciceDao companyExerciceDao);

        Task<bool> DeleteCompanyExerciceAsync(Guid id);
    }
}
