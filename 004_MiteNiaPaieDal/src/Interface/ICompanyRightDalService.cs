/*
 * Declares the asynchronous data-access contract for CompanyRightDao records. It offers create,
 * update, delete by Guid, and a read filtered by company and user.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ICompanyRightDalService
    {
        /// <summary>
        /// Both filters default to null, so the method can be called with no arguments.
        /// </summary>
        Task<List<CompanyRightDao>> GetCompanyRightsAsync(Guid? companyId = null, Guid? userId = null);

        Task<CompanyRightDao> CreateCompanyRightAsync(CompanyRightDao companyRightDao);

        Task<CompanyRightDao> UpdateCompanyRightAsync(CompanyRightDao companyRightDao);

        Task<bool> DeleteCompanyRightAsync(Guid id);
    }
}
