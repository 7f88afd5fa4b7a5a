/*
 * Declares the asynchronous data-access contract for BulletinPaymentDao records. It offers a
 * filtered read, create, update, delete by Guid, and a BulkInsert for a sequence of rows.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IBulletinPaymentDalService
    {
        /// <summary>
        /// None of the four nullable filters has a default, so every call passes each one, even if
        /// only as null.
        /// </summary>
        Task<List<BulletinPaymentDao>> GetBulletinPaymentsAsync(Guid? periodId, Guid? methodId, int? paymentTypeId, int? order);

        Task<BulletinPaymentDao> CreateBulletinPaymentAsync(BulletinPaymentDao bulletinPaymentDao);

        Task<BulletinPaymentDao> UpdateBulletinPaymentAsync(BulletinPaymentDao bulletinPaymentDao);

        Task<bool> DeleteBulletinPaymentAsync(Guid id);

        Task BulkInsert(IEnumerable<BulletinPaymentDao> list);
    }
}
