/*
 * Adds to the generic IRepository a CompanyExerciceDao list query by nullable company id and
 * current flag, both of which must be passed.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ICompanyExerciceRepository : IRepository<CompanyExerciceDao>
    {
        Task<List<CompanyExerciceDao>> GetAllByCompanyAsync(Guid? companyId, bool? current);
    }
}
