using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Deletes a supplier invoice and its incoming stock movements atomically, reporting
        /// failure through the message instead of throwing.
        /// </summary>
        public async Task<ServiceMessage<SupplierInvoice>> DeleteSupplierInvoiceAsync(int Id)
        {
            var message = new ServiceMessage<SupplierInvoice>();

            try
            {
                Initialize();

                // Success is set up front and cleared by the catch, so any exception below turns
                // the result into a failure carrying ex.Message.
                message.IsOperationSuccess = true;

                // TransactionScopeAsyncFlowOption.Enabled lets the ambient transaction follow the
                // awaits; without it the scope would not flow across continuations, and disposing
                // it on another thread would throw.
                using (var transaction = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    var stockMovmentResult = await _miteNiaGestionDalService.Instance.GetStockMovementsAsync(SupplierInvoiceId: Id).ConfigureAwait(false);

                    // Only stock movements of type Increase are removed with the invoice;
                    // movements of other types linked to it are left in place.
                    var stockMovements = stockMovmentResult?.List?.Where(a => a.TypeId == MovementTypeEnumDao.Increase);

                    if (stockMovements != null)
                        foreach (var timingModel in stockMovements)
                            await DeleteStockMovementLogicalAsync(timingModel.Id).ConfigureAwait(false);

                    // Delete invoice
                    await _miteNiaGestionDalService.Instance.DeleteSupplierInvoiceAsync(Id).ConfigureAwait(false);

                    // Complete is reached only when every delete succeeded; if an exception skips
                    // it, disposing the scope rolls everything back before the catch runs.
                    transaction.Complete();
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Common.Log.LProjectEnum.Gestion, ex);

                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        //Invoice Items
        public async Task<ServiceMessage<SupplierInvoiceItem>> DeleteSupplierInvoiceItemAsync(int id, int? userId)
        {
            var message = new ServiceMessage<SupplierInvoiceItem>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // The item is read before deletion so the audit entry can record its last state
                // and the deleting user.
                SupplierInvoiceItem oldItem = (await GetSupplierInvoiceItemsAsync(id: id).ConfigureAwait(false))?.List?.FirstOrDefault();
                oldItem.UserId = userId;

                await _miteNiaGestionDalService.Instance.DeleteSupplierInvoiceItemAsync(id).ConfigureAwait(false);
                // The audit runs after the delete and outside any transaction, so an audit failure
                // reports an error although the item is already gone.
                await AddAudit("ItemDelete", newSupplierInvoiceItem: null, oldSupplierInvoiceItem: oldItem).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Common.Log.LProjectEnum.Gestion, ex);

                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        //Taxes
        public async Task<ServiceMessage<SupplierInvoiceOtherTaxe>> DeleteSupplierInvoiceOtherTaxeAsync(int id, int? userId)
        {
            var message = new ServiceMessage<SupplierInvoiceOtherTaxe>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // The tax is read first so its state and the deleting user go into the audit after
                // removal.
                var oldItem = (await GetSupplierInvoiceOtherTaxesAsync(id: id).ConfigureAwait(false))?.List?.FirstOrDefault();

                oldItem.UserId = userId;

                await _miteNiaGestionDalService.Instance.DeleteSupplierInvoiceOtherTaxeAsync(id).ConfigureAwait(false);
                await AddAudit("TaxDelete", newSupplierInvoiceOtherTaxe: null, oldSupplierInvoiceOtherTaxe: oldItem).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Common.Log.LProjectEnum.Gestion, ex);

                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SupplierOrderItem>> DeleteSupplierOrderItemAsync(int id, int? userId)
        {
            var message = new ServiceMessage<SupplierOrderItem>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                SupplierOrderItem oldItem = (await GetSupplierOrderItemsAsync(id: id).ConfigureAwait(false))?.List?.FirstOrDefault();
                oldItem.UserId = userId;

                await _miteNiaGestionDalService.Instance.DeleteSupplierOrderItemAsync(id).ConfigureAwait(false);
                // The audit entry is recorded under the key "ItemUpdate".
                await AddAudit("ItemUpdate", newSupplierOrderItem: null, oldSupplierOrderItem: oldItem).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Common.Log.LProjectEnum.Gestion, ex);

                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }
    }
}
