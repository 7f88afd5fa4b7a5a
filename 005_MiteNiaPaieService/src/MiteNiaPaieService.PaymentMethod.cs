using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Assembler;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {

        /// <summary>
        /// Retrieves all available payment methods from the system.
        /// </summary>
        /// <returns>
        /// A <see cref="ServiceMessage{PaymentMethod}"/> containing the list of payment methods
        /// or error information. Check <see cref="EmptyServiceMessage.ErrorMessage"/>
        /// and <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation status.
        /// </returns>
        /// <remarks>
        /// This method performs the following operations:
        /// 1. Initializes necessary resources via <see cref="Initialize"/>
        /// 2. Queries the data access layer for all payment methods
        /// 3. Converts the results to the service layer format
        /// 4. Returns the payment methods list or error message
        /// 
        /// All exceptions are logged and returned in the response message.
        /// </remarks>
        /// <seealso cref="PaymentMethod"/>
        /// <seealso cref="ServiceMessage{PaymentMethod}"/>
        /// <seealso cref="SmartAssembler.ToPaymentMethodsList"/>
        public async Task<ServiceMessage<PaymentMethod>> GetPaymentMethodsAsync()
        {
            ServiceMessage<PaymentMethod> message = new ServiceMessage<PaymentMethod>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Every payment method returned by the data layer is converted; no filter is
                // applied in this method.
                message.List = (await this._miteNiaPaieDalService.Instance.GetPaymentMethodsAsync()).ToPaymentMethodsList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Saves a payment method by creating a new record or updating an existing one.
        /// </summary>
        /// <param name="paymentMethod">The payment method to be saved. Must not be null.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{PaymentMethod}"/> containing the saved payment method
        /// and operation status. Check <see cref="EmptyServiceMessage.ErrorMessage"/>
        /// and <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation results.
        /// </returns>
        /// <remarks>
        /// This method handles both insert and update operations:
        /// - Creates new record if <paramref name="paymentMethod"/>.<see cref="PaymentMethod.Id"/> is <see cref="Guid.Empty"/>
        /// - Updates existing record if Id is populated
        /// 
        /// The operation will:
        /// 1. Initialize any required resources via <see cref="Initialize"/>
        /// 2. Determine whether to create or update based on Id
        /// 3. Delegate to the appropriate DAL method
        /// 4. Return the saved record or error information
        /// 
        /// All exceptions are caught, logged and returned in the response message.
        /// </remarks>
        /// <seealso cref="PaymentMethod"/>
        /// <seealso cref="ServiceMessage{PaymentMethod}"/>
        /// <seealso cref="SmartAssembler.ToPaymentMethodDao"/>
        public async Task<ServiceMessage<PaymentMethod>> SavePaymentMethodAsync(PaymentMethod paymentMethod)
        {
            ServiceMessage<PaymentMethod> message = new ServiceMessage<PaymentMethod>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Guid.Empty marks a new payment method. The created id is written back onto the
                // caller's instance.
                if (paymentMethod.Id == Guid.Empty)
                {
                    paymentMethod.Id = (await this._miteNiaPaieDalService.Instance.CreatePaymentMethodAsync(paymentMethod.ToPaymentMethodDao())).Id;
                }
                else
                {
                    await this._miteNiaPaieDalService.Instance.UpdatePaymentMethodAsync(paymentMethod.ToPaymentMethodDao());
                }

                // The returned list holds the same instance that was passed in. A null argument
                // throws inside the try and is reported as an error.
                message.List = new List<PaymentMethod>() { paymentMethod };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Deletes a payment method by its unique identifier.
        /// </summary>
        /// <param name="id">The unique identifier of the payment method to delete.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{PaymentMethod}"/> containing operation status and any error information.
        /// Check <see cref="EmptyServiceMessage.ErrorMessage"/> and 
        /// <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation results.
        /// </returns>
        /// <remarks>
        /// This method performs the following operations:
        /// 1. Initializes necessary resources via <see cref="Initialize"/>
        /// 2. Delegates the deletion operation to the data access layer
        /// 3. Returns a standardized service message with operation results
        /// 
        /// Error handling:
        /// - Catches all exceptions and returns them in the message
        /// - Logs errors through the <see cref="Logger"/>
        /// </remarks>
        /// <seealso cref="PaymentMethod"/>
        /// <seealso cref="ServiceMessage{PaymentMethod}"/>
        public async Task<ServiceMessage<PaymentMethod>> DeletePaymentMethodAsync(Guid id)
        {
            ServiceMessage<PaymentMethod> message = new ServiceMessage<PaymentMethod>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Success was already set above; if the delete throws, the catch resets it to
                // false.
                await this._miteNiaPaieDalService.Instance.DeletePaymentMethodAsync(id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }
    }
}
