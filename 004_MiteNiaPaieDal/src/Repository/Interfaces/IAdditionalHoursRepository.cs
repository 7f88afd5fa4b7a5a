/*
 * Adds to the generic IRepository an AdditionalHoursDao list query whose bulletin, exercice and
 * employee filters all default to null.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IAdditionalHoursRepository : IRepository<AdditionalHoursDao>
    {
        Task<List<AdditionalHoursDao>> GetAllAsync(Guid? bulletinId = null, Guid? exerciceId = null, Guid? employeeId = null);
    }
}
