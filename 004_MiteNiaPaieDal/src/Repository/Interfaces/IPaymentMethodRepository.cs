using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    /// <summary>
    /// Repository for payment methods.
    /// </summary>
    internal interface IPaymentMethodRepository : IRepository<PaymentMethodDao>
    {
    }
}
