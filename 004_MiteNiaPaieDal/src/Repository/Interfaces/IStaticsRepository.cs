/*
 * Data-access contract for StaticsDao: exercice-scoped reads and a broader AllStaticsItemDao
 * query, returned as sequences rather than lists; disposable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Common.Pattern;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IStaticsRepository : IRepository<StaticsDao>, IDisposable
    {
        /// <summary>
        /// The exercice id is required here, while GetAllStaticsAsync makes it optional.
        /// </summary>
        Task<IEnumerable<StaticsDao>> GetAsync(Guid exerciceId, bool isValidated = true);
        Task<IEnumerable<AllStaticsItemDao>> GetAllStaticsAsync(Guid? periodId = null, Guid? exerciceId = null);
    }

}
