/*
 * Declares the asynchronous data-access contract for BulletinCnssDao records. It offers a read
 * filtered by period and exercice, single-record create, update and delete, and a BulkInsert that
 * takes a whole sequence.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IBulletinCnssDalService
    {
        /// <summary>
        /// periodId has no default and must be passed, even as null, while exerciceId may be left
        /// out.
        /// </summary>
        Task<List<BulletinCnssDao>> GetBulletinCnsssAsync(Guid? periodId, Guid? exerciceId = null);

        Task BulkInsert(IEnumerable<BulletinCnssDao> list);

        Task<BulletinCnssDao> CreateBulletinCnssAsync(BulletinCnssDao bulletinCnssDao);

        Task<BulletinCnssDao> UpdateBulletinCnssAsync(BulletinCnssDao bulletinCnssDao);

        Task<bool> DeleteBulletinCnssAsync(Guid id);
    }
}
