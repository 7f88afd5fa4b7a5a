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
        /// Saves a loan by creating a new loan or updating an existing loan.
        /// </summary>
        /// <param name="loan">The loan to be saved. Must not be null.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{Loan}"/> containing the saved loan and operation status.
        /// Check <see cref="EmptyServiceMessage.ErrorMessage"/> and 
        /// <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation results.
        /// </returns>
        /// <remarks>
        /// This method handles both insert and update operations:
        /// - If <paramref name="loan"/> has an empty ID (<see cref="Guid.Empty"/>), a new loan will be created
        /// - If <paramref name="loan"/> has an existing ID, the corresponding loan will be updated
        /// 
        /// The method will automatically:
        /// 1. Initialize the necessary components via <see cref="Initialize"/>
        /// 2. Convert the data object to DAO format using <see cref="SmartAssembler.ToLoanDao"/>
        /// 3. Call the data access layer to persist the changes
        /// 4. Package the result in a service message format
        /// 
        /// Potential exceptions are caught, logged and returned as an error message in the response.
        /// </remarks>
        /// <seealso cref="Loan"/>
        /// <seealso cref="ServiceMessage{Loan}"/>
        /// <seealso cref="SmartAssembler.ToLoanDao"/>
        public async Task<ServiceMessage<Loan>> SaveLoanAsync(Loan loan)
        {
            // Starts with default flags; the try block sets success before any data access, and
            // the catch resets it to false, so a caller sees success only when every step inside
            // the try completed.
            ServiceMessage<Loan> message = new ServiceMessage<Loan>();
            try
            {
                Initialize();
                // Success is set early and left as true; any exception thrown after this point is
                // caught below and flips it back to false.
                message.IsOperationSuccess = true;

                // Guid.Empty marks a new loan. The id returned by the data layer is written back
                // onto the caller's object, so the same instance can be saved again as an update.
                if (loan.Id == Guid.Empty)
                    loan.Id = (await this._miteNiaPaieDalService.Instance.CreateLoanAsync(loan.ToLoanDao())).Id;
                else
                    await this._miteNiaPaieDalService.Instance.UpdateLoanAsync(loan.ToLoanDao());

                // The returned list holds the same instance that was passed in, now carrying its
                // id. A null loan throws inside the try and comes back as an error message.
                message.List = new List<Loan>() { loan };
            }
            catch (Exception ex)
            {
                // The exception is logged and only its message text reaches the caller; the stack
                // trace stays in the log.
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Saves a collection of loans by creating new loans or updating existing ones, 
        /// including their associated loan refunds.
        /// </summary>
        /// <param name="loanList">The list of loans to be saved. Must not be null.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{Loan}"/> containing the operation status.
        /// Check <see cref="EmptyServiceMessage.ErrorMessage"/> and 
        /// <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation results.
        /// </returns>
        /// <remarks>
        /// 1. For each loan in the list:
        ///    - Creates new loan if <see cref="Loan.Id"/> is <see cref="Guid.Empty"/>
        ///    - Updates existing loan if <see cref="Loan.Id"/> is populated
        ///    
        /// 2. For each loan with an ID:
        ///    - Associates any loan refunds with the loan ID
        ///    - Saves all associated loan refunds
        ///    
        /// Loans are saved one after another; processing stops at the first error,
        /// which is logged and returned in the response.
        /// </remarks>
        /// <seealso cref="Loan"/>
        /// <seealso cref="LoanRefund"/>
        /// <seealso cref="SmartAssembler.ToLoanDao"/>
        /// <seealso cref="SmartAssembler.ToLoanRefundDao"/>
        public async Task<ServiceMessage<Loan>> SaveLoanListAsync(List<Loan> loanList)
        {
            ServiceMessage<Loan> message = new ServiceMessage<Loan>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Loans are saved in list order. An exception stops the loop, and loans saved
                // earlier stay saved. A null list throws and is reported as an error. An empty
                // list returns success with no list set.
                foreach (Loan loan in loanList)
                {
                    if (loan.Id == Guid.Empty)
                        loan.Id = (await this._miteNiaPaieDalService.Instance.CreateLoanAsync(loan.ToLoanDao())).Id;
                    else
                        await this._miteNiaPaieDalService.Instance.UpdateLoanAsync(loan.ToLoanDao());

                    // After the create or update above the id is normally set. The check keeps
                    // refunds from being linked to Guid.Empty if the data layer returned an empty
                    // id.
                    if (loan.Id != Guid.Empty)
                    {
                        // Each refund gets the parent loan id before it is saved, so refunds of a
                        // newly created loan point to the id that was just assigned.
                        loan.LoanRefundList?.ForEach(a => a.LoanId = loan.Id);
                        // The result of SaveLoanRefundListAsync is not checked. A refund failure
                        // is logged there but does not fail this call or stop the remaining loans.
                        if (loan.LoanRefundList != null)
                            await SaveLoanRefundListAsync(loan.LoanRefundList);
                    }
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

        /// <summary>
        /// Deletes a loan based on the specified ID.
        /// </summary>
        /// <param name="id">The unique identifier of the loan to delete.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{Loan}"/> containing operation status and any error information.
        /// Check <see cref="EmptyServiceMessage.ErrorMessage"/> and 
        /// <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation results.
        /// </returns>
        /// <remarks>
        /// This method performs the following operations:
        /// 1. Initializes any required resources via <see cref="Initialize"/>
        /// 2. Delegates the deletion to the data access layer
        /// 3. Returns a standardized service message with operation results
        /// </remarks>
        /// <seealso cref="Loan"/>
        /// <seealso cref="ServiceMessage{Loan}"/>
        public async Task<ServiceMessage<Loan>> DeleteLoanAsync(Guid id)
        {
            ServiceMessage<Loan> message = new ServiceMessage<Loan>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await this._miteNiaPaieDalService.Instance.DeleteLoanAsync(id);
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
