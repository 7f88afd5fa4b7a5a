/*
 * Deletes supplier records and reports the outcome through a ServiceMessage instead of throwing.
 * An invoice is removed together with its incoming stock movements inside one transaction scope.
 * An order item is read first, then deleted, then written to the audit trail with its prior state.
 * Both methods call Initialize before any data access and turn any exception into a logged failure
 * message.
 */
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
        public async Task<ServiceMessage<SupplierInvoice>> DeleteSupplierInvoiceAsync(int Id)
        {
            var message = new ServiceMessage<SupplierInvoice>();

            try
            {
                Initialize();

                // Success is set up front, and only the catch block turns it to false.
                message.IsOperationSuccess = true;

                // Async flow is enabled so the ambient transaction follows the awaits below even
                // when they resume on other threads.
                using (var transaction = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    var stockMovmentResult = await _miteNiaGestionDalService.Instance.GetStockMovementsAsync(invoiceId: Id).ConfigureAwait(false);

                    // Only movements of type In are deleted, and other movement types linked to
                    // the invoice stay.
                    var stockMovements = stockMovmentResult?.List?.Where(a => a.TypeId == MovementTypeEnumDao.In);

                    if (stockMovements != null)
                        foreach (var timingModel in stockMovements)
                            await DeleteStockMovementLogicalAsync(timingModel.Id).ConfigureAwait(false);

                    // Delete invoice
                    await _miteNiaGestionDalService.Instance.DeleteSupplierInvoiceAsync(Id).ConfigureAwait(false);

                    // Reached only if every delete succeeded; an exception skips it, and disposing
                    // the scope then rolls the transaction back.
                    transaction.Complete();
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Common.Log.LProjectEnum.GESTION_SERVICE, ex);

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

                // Read before the delete so the audit entry can record the item's former state
                // along with the acting user.
                SupplierOrderItem oldItem = (await GetSupplierOrderItemsAsync(id: id).ConfigureAwait(false))?.List?.FirstOrDefault();
                oldItem.UserId = userId;

                await _miteNiaGestionDalService.Instance.DeleteSupplierOrderItemAsync(id).ConfigureAwait(false);
                // Runs outside any transaction, after the delete has already been carried out.
                await AddAudit("ItemDelete", newValue: null, oldValue: oldItem).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Common.Log.LProjectEnum.GESTION_SERVICE, ex);

                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }
    }
}
