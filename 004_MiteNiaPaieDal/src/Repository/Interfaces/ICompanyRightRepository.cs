/*
 * Adds to the generic IRepository a CompanyRightDao list query whose company and user filters both
 * default to null.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ICompanyRightRepository : IRepository<CompanyRightDao>
    {
        Task<List<CompanyRightDao>> GetAllAsync(Guid? companyId = null, Guid? userId = null);
    }
}
