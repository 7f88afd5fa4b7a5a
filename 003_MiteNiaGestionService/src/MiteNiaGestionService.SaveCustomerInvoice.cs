/*
 * Saves a customer invoice with its item lines, taxes and expenses inside one ambient transaction,
 * creating the invoice when its Id is 0 and otherwise updating it after an etag check against the
 * stored copy. The header is written first so that each child record can receive the header's Id
 * and UserId. A failed child save throws, which skips scope.Complete and leaves the transaction
 * uncommitted. When an invoice without a delivery changes validation state, stock is reduced or
 * restored last, still inside the transaction. Errors are logged and returned in the message
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Transactions;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Interface;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region [ CustomerInvoice ]

        #region [ Save ]
        public async Task<ServiceMessage<CustomerInvoice>> SaveCustomerInvoiceAsync(CustomerInvoice customerInvoice)
        {
            var result = new ServiceMessage<CustomerInvoice>();
            // Stays null on create, so the audit entry for a new invoice has no previous state.
            CustomerInvoice Old = null;

            try
            {
                //requirement
                Initialize();
                result.IsOperationSuccess = true;

                // Three states: null means no stock change, true means reduce stock, false means
                // restore it.
                bool? ReduceStock = null;
                // Async flow is enabled so the ambient transaction follows the awaited calls
                // below; without it the transaction would not carry across the awaits.
                using (var scope = new TransactionScope(TransactionScopeOption.Required, TransactionScopeAsyncFlowOption.Enabled))
                {

                    switch (customerInvoice.Id)
                    {
                        #region [ Create ]
                        case 0:
                            // A number is generated only when the caller leaves it empty; a
                            // supplied duplicate is reported through the "unique" branch in the
                            // catch.
                            if (string.IsNullOrEmpty(customerInvoice.Number))
                                customerInvoice.Number = await GetReference(ItemsEnum.CustomerInvoice, customerInvoice.ExerciceId);
                            // A new etag is issued on every write, so a copy read before this save
                            // no longer matches.
                            customerInvoice.Etag = Guid.NewGuid();
                            customerInvoice.Id = (await _miteNiaGestionDalService.Instance.CreateCustomerInvoiceAsync(Assembler.Assembler.ToCustomerInvoiceDao(customerInvoice))).Id;
                            await AddAudit(LogType.Add.ToString(), null, customerInvoice);
                            break;
                        #endregion

                        #region [ Update ]
                        default:
                            // If no invoice has this Id, Old is null and the etag check throws,
                            // which ends in the catch with a failed result.
                            Old = (await GetCustomerInvoicesAsync(customerInvoice.Id, null, null, null, null, null, null, null, null, null, null, null, 1, 200))?.List?.FirstOrDefault();

                            CheckEtag(Old.Etag, customerInvoice.Etag);

                            customerInvoice.Etag = Guid.NewGuid();
                            await _miteNiaGestionDalService.Instance.UpdateCustomerInvoiceAsync(Assembler.Assembler.ToCustomerInvoiceDao(customerInvoice));
                            string LogAction = LogType.Update.ToString();
                            // Example: stored IsValidated false, submitted true, no DeliveryId, so
                            // ReduceStock becomes true and the audit action is Validate. If a
                            // DeliveryId is set, only the audit action changes.
                            if (Old.IsValidated != customerInvoice.IsValidated)
                            {
                                if (!customerInvoice.DeliveryId.HasValue)
                                    ReduceStock = customerInvoice.IsValidated;
                                LogAction = customerInvoice.IsValidated ? LogType.Validate.ToString() : LogType.Devalidate.ToString();
                            }
                            await AddAudit(LogAction, Old, customerInvoice);
                            break;
                            #endregion
                    }

                    #region [ Detail ]
                    if (customerInvoice.Items != null && customerInvoice.Items.Any())
                        foreach (var item in customerInvoice.Items)
                        {
                            // Set here because a new invoice's Id is known only after the create
                            // above.
                            item.InvoiceId = customerInvoice.Id;
                            item.UserId = customerInvoice.UserId;
                            var itemResult = await SaveCustomerInvoiceItemAsync(item);
                            if (!itemResult.IsOperationSuccess)
                                throw new OperationCanceledException(itemResult.ErrorMessage);
                        }

                    if (customerInvoice.Taxes != null && customerInvoice.Taxes.Any())
                        foreach (var taxe in customerInvoice.Taxes)
                        {
                            taxe.UserId = customerInvoice.UserId;
                            taxe.InvoiceId = customerInvoice.Id;
                            if (taxe.Item != null)
                                taxe.ItemId = customerInvoice.Items?.FirstOrDefault(x => x.Product.Id == taxe.Item.Id)?.Id;
                            var otherTaxeResult = await SaveCustomerInvoiceOtherTaxeAsync(taxe);
                            if (!otherTaxeResult.IsOperationSuccess)
                                throw new OperationCanceledException(otherTaxeResult.ErrorMessage);
                        }

                    if (customerInvoice.Expenses != null && customerInvoice.Expenses.Any())
                        foreach (var expense in customerInvoice.Expenses)
                        {
                            expense.UserId = customerInvoice.UserId;
                            expense.InvoiceId = customerInvoice.Id;

                            var otherExpenseResult = await SaveCustomerInvoiceOtherExpenseAsync(expense);
                            if (!otherExpenseResult.IsOperationSuccess)
                                throw new OperationCanceledException(otherExpenseResult.ErrorMessage);
                        }
                    #endregion

                    #region [ StockUpate ]
                    // Runs after the detail saves, so the stock update works on an invoice whose
                    // lines have already been written.
                    if (ReduceStock != null)
                    {
                        if (ReduceStock == true)
                            await Update_stock(customerInvoice);
                        else
                            await Rollback_Stock(customerInvoice);
                    }
                    #endregion

                    scope.Complete();
                }
                // List is filled only on success; on failure the result carries only the error.
                result.List = new List<CustomerInvoice>() { customerInvoice };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                result.IsOperationSuccess = false;
                // The case-insensitive "unique" match turns a duplicate-key error into a message
                // naming the invoice number. Any other failure passes its raw message through.
                if (ex.Message.ToLower().Contains("unique"))
                    result.ErrorMessage = "Ce numéro '" + customerInvoice.Number + "' est déjà utilisé, veuillez choisir un autre.";
                else
                    result.ErrorMessage = ex.Message;
            }

            return result;
        }


        #endregion

        #endregion

        #region [ CustomerInvoiceItem ]
        #region [ Save ]
        #endregion
        #endregion
    }
}
