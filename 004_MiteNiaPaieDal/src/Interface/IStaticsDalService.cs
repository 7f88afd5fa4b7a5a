/*
 * Declares two asynchronous statistics queries that return enumerables.
 */
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IStaticsDalService
    {
        /// <summary>
        /// The exercice id is required, and isValidated defaults to true when omitted.
        /// </summary>
        Task<IEnumerable<StaticsDao>> GetStaticsAsync(Guid exerciceId, bool isValidated = true);
        Task<IEnumerable<AllStaticsItemDao>> GetAllStaticsAsync(Guid? periodId = null, Guid? exerciceId = null);

    }
}
