/*
 * Repository for payment method records that adds no behavior of its own; its constructor only
 * names the table and the insert, update, select and delete procedures the generic Repository base
 * uses for PaymentMethodDao.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;

namespace MiteNia.Paie.Dal.Repository
{
    /// <summary>
    /// PaymentMethodRepository
    /// </summary>
    public class PaymentMethodRepository : Repository<PaymentMethodDao>, IPaymentMethodRepository
    {
        #region Constructor
        public PaymentMethodRepository(string connectionString)
        : base(connectionString)
        {
            TableName = "smp_payment_method";
            CreateSoredProcedure = "ps_smp_payment_method_i";
            UpdateSoredProcedure = "ps_smp_payment_method_u";
            SelectSoredProcedure = "ps_smp_payment_method_s";
            DeleteSoredProcedure = "ps_smp_payment_method_d";
        }
        #endregion
    }
}
