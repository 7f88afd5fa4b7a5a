/*
 * Adds to the generic IRepository a BulletinCnssDao list query. The periodId has no default and
 * must be passed, while exerciceId may be omitted.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IBulletinCnssRepository : IRepository<BulletinCnssDao>
    {
        Task<List<BulletinCnssDao>> GetAllAsync(Guid? periodId, Guid? exerciceId = null);
    }
}
