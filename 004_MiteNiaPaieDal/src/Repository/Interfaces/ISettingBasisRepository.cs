/*
 * Adds to the generic IRepository a SettingBasisDao list query by a nullable profile id, which
 * must be passed.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ISettingBasisRepository : IRepository<SettingBasisDao>
    {
        Task<List<SettingBasisDao>> GetAllByProfileAsync(Guid? profileId);
    }
}
