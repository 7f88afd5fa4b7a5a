/*
 * Declares the asynchronous data-access contract for PaymentMethodDao records: a list read that
 * takes no filter, plus create, update, and delete by Guid id returning a bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IPaymentMethodDalService
    {
        Task<List<PaymentMethodDao>> GetPaymentMethodsAsync();

        Task<PaymentMethodDao> CreatePaymentMethodAsync(PaymentMethodDao paymentMethodDao);

        Task<PaymentMethodDao> UpdatePaymentMethodAsync(PaymentMethodDao paymentMethodDao);

        Task<bool> DeletePaymentMethodAsync(Guid id);
    }
}
