/*
 * Adds to the generic IRepository a SettingCnssDao list query by a nullable profile id, which must
 * be passed.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ISettingCnssRepository : IRepository<SettingCnssDao>
    {
        Task<List<SettingCnssDao>> GetAllByProfileAsync(Guid? profileId);
    }
}
