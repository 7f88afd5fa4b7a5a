/*
 * Adds to the generic IRepository a period list query. The exerciceId must be passed (null is
 * allowed), and the current flag defaults to null.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ICompanyExercicePeriodRepository : IRepository<CompanyExercicePeriodDao>
    {
        Task<List<CompanyExercicePeriodDao>> GetAllAsync(Guid? exerciceId, bool? current = null);
    }
}
