using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Assembler;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {

        /// <summary>
        /// Retrieves loan refund records based on optional filter criteria for loan or bulletin.
        /// </summary>
        /// <param name="loanId">Optional. The unique identifier of the loan to filter by.</param>
        /// <param name="bulletinId">Optional. The unique identifier of the bulletin to filter by.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{LoanRefund}"/> containing the filtered loan refunds or error information.
        /// Check <see cref="EmptyServiceMessage.ErrorMessage"/> and <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation status.
        /// </returns>
        /// <remarks>
        /// The method will:
        /// 1. Initialize necessary components via <see cref="Initialize"/>
        /// 2. Query the data access layer with the provided filters
        /// 3. Convert results to service layer format
        /// 4. Return available loan refunds or appropriate error message
        /// 
        /// All exceptions are logged and returned in the response message.
        /// </remarks>
        /// <seealso cref="LoanRefund"/>
        /// <seealso cref="ServiceMessage{LoanRefund}"/>
        /// <seealso cref="SmartAssembler.ToLoanRefundsList"/>
        public async Task<ServiceMessage<LoanRefund>> GetLoanRefundsAsync(Guid? loanId = null, Guid? bulletinId = null)
        {
            ServiceMessage<LoanRefund> message = new ServiceMessage<LoanRefund>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Null filters are passed through to the data layer unchanged. How a null loanId
                // or bulletinId narrows the query is decided there.
                message.List = (await this._miteNiaPaieDalService.Instance.GetLoanRefundsAsync(loanId, bulletinId)).ToLoanRefundsList();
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
        /// Saves a loan refund by creating a new record or updating an existing one.
        /// </summary>
        /// <param name="loanRefund">The loan refund to be saved. Must not be null.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{LoanRefund}"/> containing the saved loan refund and operation status.
        /// Check <see cref="EmptyServiceMessage.ErrorMessage"/> and 
        /// <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation results.
        /// </returns>
        /// <remarks>
        /// This method handles both insert and update operations for loan refunds:
        /// 
        /// For new records (<paramref name="loanRefund"/>.<see cref="LoanRefund.Id"/> is <see cref="Guid.Empty"/>):
        /// - Creates a new record in the database
        /// - Assigns the ID returned by the data access layer
        /// 
        /// For existing records (when Id is populated):
        /// - Updates the existing record in the database
        /// 
        /// The operation will:
        /// 1. Initialize necessary components via <see cref="Initialize"/>
        /// 2. Convert the service layer object to database format
        /// 3. Perform the appropriate create/update operation
        /// 4. Return the saved record or error information
        /// 
        /// All exceptions are caught, logged and returned in the response message.
        /// </remarks>
        /// <seealso cref="LoanRefund"/>
        /// <seealso cref="ServiceMessage{LoanRefund}"/>
        /// <seealso cref="SmartAssembler.ToLoanRefundDao"/>
        public async Task<ServiceMessage<LoanRefund>> SaveLoanRefundAsync(LoanRefund loanRefund)
        {
            ServiceMessage<LoanRefund> message = new ServiceMessage<LoanRefund>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Guid.Empty marks a new refund. The created id is copied back onto the caller's
                // instance, which is then returned in the list.
                if (loanRefund.Id == Guid.Empty)
                    loanRefund.Id = (await this._miteNiaPaieDalService.Instance.CreateLoanRefundAsync(loanRefund.ToLoanRefundDao())).Id;
                else
                    await this._miteNiaPaieDalService.Instance.UpdateLoanRefundAsync(loanRefund.ToLoanRefundDao());

                // The returned list holds the same instance that was passed in.
                message.List = new List<LoanRefund>() { loanRefund };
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
        /// Saves multiple loan refund records by creating new records or updating existing ones.
        /// </summary>
        /// <param name="loanRefundList">The list of loan refunds to be saved. Must not be null.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{LoanRefund}"/> containing operation status and any error information.
        /// Check <see cref="EmptyServiceMessage.ErrorMessage"/> and 
        /// <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation results.
        /// </returns>
        /// <remarks>
        /// For each refund in the list:
        /// - Creates new record if <see cref="LoanRefund.Id"/> is <see cref="Guid.Empty"/>
        /// - Updates existing record if <see cref="LoanRefund.Id"/> is populated
        /// 
        /// The operation will:
        /// 1. Initialize necessary components via <see cref="Initialize"/>
        /// 2. Process each refund in the list sequentially
        /// 3. Convert each record between service and database formats
        /// 4. Apply the appropriate create/update operation
        /// 5. Return overall operation status
        /// 
        /// Processing stops at the first error; refunds saved before it remain saved.
        /// </remarks>
        /// <seealso cref="LoanRefund"/>
        /// <seealso cref="ServiceMessage{LoanRefund}"/>
        /// <seealso cref="SmartAssembler.ToLoanRefundDao"/>
        public async Task<ServiceMessage<LoanRefund>> SaveLoanRefundListAsync(List<LoanRefund> loanRefundList)
        {
            ServiceMessage<LoanRefund> message = new ServiceMessage<LoanRefund>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Refunds are saved in list order without a transaction. The first exception ends
                // the loop, and refunds saved earlier stay saved.
                foreach (LoanRefund loanRefund in loanRefundList)
                {
                    // Ids assigned on create are written back onto the list items, so after a call
                    // from SaveLoanListAsync the caller's loan objects hold the new refund ids.
                    if (loanRefund.Id == Guid.Empty)
                        loanRefund.Id = (await this._miteNiaPaieDalService.Instance.CreateLoanRefundAsync(loanRefund.ToLoanRefundDao())).Id;
                    else
                        await this._miteNiaPaieDalService.Instance.UpdateLoanRefundAsync(loanRefund.ToLoanRefundDao());
                }
            }
            catch (Exception ex)
            {
                // When this runs inside SaveLoanListAsync, the failure is reported only through
                // this returned message, and that caller does not read it.
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Deletes a loan refund by its unique identifier.
        /// </summary>
        /// <param name="id">The unique identifier of the loan refund to delete.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{LoanRefund}"/> containing operation status and any error information.
        /// Check <see cref="EmptyServiceMessage.ErrorMessage"/> and 
        /// <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation results.
        /// </returns>
        /// <remarks>
        /// This method performs the following operations:
        /// 1. Initializes any required resources via <see cref="Initialize"/>
        /// 2. Delegates the deletion to the data access layer
        /// 3. Returns a standardized service message with operation results
        /// </remarks>
        /// <seealso cref="LoanRefund"/>
        /// <seealso cref="ServiceMessage{LoanRefund}"/>
        public async Task<ServiceMessage<LoanRefund>> DeleteLoanRefundAsync(Guid id)
        {
            ServiceMessage<LoanRefund> message = new ServiceMessage<LoanRefund>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await this._miteNiaPaieDalService.Instance.DeleteLoanRefundAsync(id);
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
        /// Deletes multiple loan refund records in a batch operation.
        /// </summary>
        /// <param name="idss">The list of unique identifiers of loan refunds to be deleted. Must not be null.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{LoanRefund}"/> containing operation status and any error information.
        /// Check <see cref="EmptyServiceMessage.ErrorMessage"/> and 
        /// <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation results.
        /// </returns>
        /// <remarks>
        /// This method performs the following operations:
        /// 1. Initializes necessary resources via <see cref="Initialize"/>
        /// 2. Iterates through each provided ID to delete the corresponding refund
        /// 3. Returns consolidated operation status
        /// 
        /// The batch deletion operation:
        /// - Processes each deletion individually
        /// - Stops at the first encountered error (non-atomic overall operation)
        /// - Leaves successfully deleted refunds removed despite later failures
        /// </remarks>
        /// <seealso cref="LoanRefund"/>
        /// <seealso cref="ServiceMessage{LoanRefund}"/>
        public async Task<ServiceMessage<LoanRefund>> DeleteLoanRefundListAsync(List<Guid> idss)
        {
            ServiceMessage<LoanRefund> message = new ServiceMessage<LoanRefund>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Ids are deleted in list order. Duplicate ids each trigger a separate delete
                // call, and how a repeat is handled is decided by the data layer. An empty list
                // returns success.
                foreach (var id in idss)
                {
                    // An exception here stops the loop, and refunds already deleted are not
                    // restored.
                    await this._miteNiaPaieDalService.Instance.DeleteLoanRefundAsync(id);
                }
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
