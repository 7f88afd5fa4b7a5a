/*
 * Adds to the generic IRepository a BulletinPaymentDao list query with four nullable filters. None
 * has a default, so all must be passed.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IBulletinPaymentRepository : IRepository<BulletinPaymentDao>
    {
        Task<List<BulletinPaymentDao>> GetAllAsync(Guid? periodId, Guid? methodId, int? paymentTypeId, int? order);
    }
}
