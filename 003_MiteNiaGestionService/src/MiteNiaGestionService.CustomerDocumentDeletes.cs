/*
 * Deletes customer invoices, invoice items and taxes, customer order items and goods delivery
 * items. Each result is wrapped in a ServiceMessage that reports success, or the caught
 * exception's message, instead of throwing. Every method calls Initialize first, then works
 * through the shared _miteNiaGestionDalService.Instance. Invoice deletion runs inside an
 * async-flowing transaction scope: it logically deletes outgoing stock movements, removes attached
 * other expenses, then deletes the invoice itself. The item and tax deletions read the current
 * row, stamp it with the caller's user id, delete it, and record an audit entry holding the old
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.ServiceModel;
using MiteNia.Common.Log;
using MiteNia.Common.Communication;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Service.Interface;
using MiteNia.Gestion.Service.Data;
using DaoEnum = MiteNia.Gestion.Dal.Dao.Enum;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        /// <summary>
        /// Dependants are removed before the invoice row. If any awaited call throws, Complete is
        /// skipped, the scope rolls back when disposed, and the catch turns the exception into a
        /// failed message.
        /// </summary>
        public async System.Threading.Tasks.Task<ServiceMessage<CustomerInvoice>> DeleteCustomerInvoiceAsync(int id)
        {
            var serviceMessage = new ServiceMessage<CustomerInvoice>();
            try
            {
                Initialize();
                // Success is set up front and is cleared only by the catch block, so reaching the
                // return without an exception means success.
                serviceMessage.IsOperationSuccess = true;

                // TransactionScopeAsyncFlowOption.Enabled lets the ambient transaction follow the
                // awaits onto other threads; without it, DAL calls after the first await would run
                // outside the scope.
                using (var ts = new System.Transactions.TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    // --- GESTION DES LOTS (Suppression Logique) ---
                    // On récupère les mouvements de stock liés à la facture
                    var stockMovements = (await _miteNiaGestionDalService.Instance.GetStockMovementsAsync(
                        invoiceId: id,
                        page: 1,
                        size: 200))?.List?.Where(a => a.TypeId == DaoEnum.MovementTypeEnumDao.Out);

                    // The null-conditional chain yields null when the DAL returns no result or no
                    // list, and this guard then skips stock handling.
                    if (stockMovements != null)
                    {
                        // Only Out movements from the first page, at most 200 rows, reach this
                        // loop. Each one is logically deleted and awaited in turn inside the same
                        // transaction.
                        foreach (var movement in stockMovements)
                        {
                            // Suppression logique
                            await DeleteStockMovementLogicalAsync(movement.Id); 
                        }
                    }

                    // --- GESTION DES FRAIS ANNEXES ---
                    // 1. On récupère la liste des frais rattachés à cette facture
                    var expenses = await _miteNiaGestionDalService.Instance.GetCustomerInvoiceOtherExpensesAsync(
                        invoiceId: id);

                    // 2. On supprime chaque frais un par un.
                    foreach (var expense in expenses)
                    {
                        // Expenses are deleted one by one, awaited in sequence, before the invoice
                        // row is removed.
                        await _miteNiaGestionDalService.Instance.DeleteCustomerInvoiceOtherExpenseAsync(expense.Id);
                    }

                    // --- SUPPRESSION ---
                    await _miteNiaGestionDalService.Instance.DeleteCustomerInvoiceAsync(id);

                    // Marks the scope to commit on dispose; this line is reached only after the
                    // invoice delete has returned.
                    ts.Complete();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged under the gestion service project tag and then reported
                // through the message rather than rethrown, so callers must check
                // IsOperationSuccess.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = ex.Message;
            }
            return serviceMessage;
        }

        public async System.Threading.Tasks.Task<ServiceMessage<CustomerInvoiceItem>> DeleteCustomerInvoiceItemAsync(int id, int? userId = null)
        {
            var serviceMessage = new ServiceMessage<CustomerInvoiceItem>();
            try
            {
                Initialize();
                serviceMessage.IsOperationSuccess = true;
                // Takes the first row returned by the service's own getter filtered by id, keeping
                // a snapshot for the audit before the row is gone.
                var oldValue = (await GetCustomerInvoiceItemsAsync(id: id))?.List?.FirstOrDefault();
                
                // Stamping the caller's id on the snapshot lets the audit entry record who deleted
                // the row.
                oldValue.UserId = userId;
                await _miteNiaGestionDalService.Instance.DeleteCustomerInvoiceItemAsync(id);
                // The audit receives no new value and the old snapshot under the ItemDelete label.
                // It runs only after the delete returns, so a failed delete writes no audit entry.
                await AddAudit("ItemDelete", null, oldValue);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = ex.Message;
            }
            return serviceMessage;
        }

        public async System.Threading.Tasks.Task<ServiceMessage<CustomerInvoiceOtherTaxe>> DeleteCustomerInvoiceOtherTaxeAsync(int id, int? userId = null)
        {
            var serviceMessage = new ServiceMessage<CustomerInvoiceOtherTaxe>();
            try
            {
                Initialize();
                serviceMessage.IsOperationSuccess = true;
                // Follows the same read, stamp, delete and audit order as the invoice item delete,
                // but the audit is labelled TaxDelete.
                var oldValue = (await GetCustomerInvoiceOtherTaxesAsync(id: id))?.List?.FirstOrDefault();
                
                oldValue.UserId = userId;
                await _miteNiaGestionDalService.Instance.DeleteCustomerInvoiceOtherTaxeAsync(id);
                await AddAudit("TaxDelete", null, oldValue);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = ex.Message;
            }
            return serviceMessage;
        }

        public async System.Threading.Tasks.Task<ServiceMessage<CustomerOrderItem>> DeleteCustomerOrderItemAsync(int id, int? userId = null)
        {
            var serviceMessage = new ServiceMessage<CustomerOrderItem>();
            try
            {
                Initialize();
                serviceMessage.IsOperationSuccess = true;
                // Order items follow the same sequence and share the ItemDelete audit label with
                // invoice items and delivery items.
                var oldValue = (await GetCustomerOrderItemsAsync(id: id))?.List?.FirstOrDefault();
                
                oldValue.UserId = userId;
                await _miteNiaGestionDalService.Instance.DeleteCustomerOrderItemAsync(id);
                await AddAudit("ItemDelete", null, oldValue);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = ex.Message;
            }
            return serviceMessage;
        }

        public async System.Threading.Tasks.Task<ServiceMessage<GoodDeliveryItem>> DeleteGoodDeliveryItemAsync(int id, int? userId = null)
        {
            var serviceMessage = new ServiceMessage<GoodDeliveryItem>();
            try
            {
                Initialize();
                serviceMessage.IsOperationSuccess = true;
                // Delivery items use the same snapshot, delete and audit order, also under the
                // ItemDelete label.
                var oldValue = (await GetGoodDeliveryItemsAsync(id: id))?.List?.FirstOrDefault();
                
                oldValue.UserId = userId;
                await _miteNiaGestionDalService.Instance.DeleteGoodDeliveryItemAsync(id);
                await AddAudit("ItemDelete", null, oldValue);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = ex.Message;
            }
            return serviceMessage;
        }
    }
}
