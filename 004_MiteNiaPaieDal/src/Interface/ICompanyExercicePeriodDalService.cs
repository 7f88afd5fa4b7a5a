/*
 * Declares the asynchronous data-access contract for CompanyExercicePeriodDao records. It offers a
 * read by exercice with an optional current flag, a BulkInsert for sequences, and single-record
 * create, update and delete by Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ICompanyExercicePeriodDalService
    {
        /// <summary>
        /// exerciceId has no default and must be passed, even as null. current defaults to null and
        /// may be left out.
        /// </summary>
        Task<List<CompanyExercicePeriodDao>> GetCompanyExercicePeriodsAsync(Guid? exerciceId, bool? current = null);

        Task BulkInsert(IEnumerable<CompanyExercicePeriodDao> list);

        Task<CompanyExercicePeriodDao> CreateCompanyExercicePeriodAsync(
            CompanyExercicePeriodDao companyExercicePeriodDao);

        Task<CompanyExercicePeriodDao> UpdateCompanyExercicePeriodAsync(
            CompanyExercicePeriodDao companyExercicePeriodDao);

        Task<bool> DeleteCompanyExercicePeriodAsync(Guid id);
    }
}
