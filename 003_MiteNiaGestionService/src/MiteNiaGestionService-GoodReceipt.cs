/*
 * Holds the service-side operations for good receipts: a paged listing, a delete that first clears
 * linked stock movements, and a transfer into a supplier invoice. The public methods share one
 * pattern: they call Initialize, call the DAL, and catch any exception into a failed
 * ServiceMessage with its text. The delete and the transfer each group their writes in a
 * TransactionScope that flows across awaits. The transfer copies the receipt and its items into a
 * new unvalidated supplier invoice, marks the receipt as transferred, and audits both steps.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using Data = MiteNia.Gestion.Service.Data;
using Dao = MiteNia.Gestion.Dal.Dao;
using System.ServiceModel;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Service.Interface;
using MiteNia.Gestion.Dal;
using System.Transactions;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Data.Enum;
using System.Collections.Generic;
using MiteNia.Common.Assembler;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {

        /// <summary>
        /// Purpose : Get GoodReceipt from database
        /// </summary>
        /// <param name="page">Page</param>
        /// <param name="size">Size</param>
        /// <returns>Service Message returned with GoodReceipt data</returns>
        public async Task<ServiceMessage<Data.GoodReceipt>> GetGoodReceiptsAsync(
                int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null,
                int? supplierId = null, int? statusId = null, 
                int? exerciceId = null, int? orderId = null,
            int page = 1, int size = 200)
        {
            var message = new ServiceMessage<Data.GoodReceipt>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The filters pass straight to the DAL in order, with page defaulting to 1 and
                // size to 200; both List and Pagination are mapped from that result.
                var goodReceiptsDao =
                    await
                        _miteNiaGestionDalService.Instance.GetGoodReceiptsAsync(id, keyword, startDate, endDate, supplierId, statusId, exerciceId, orderId, page, size);
                message.List = Assembler.Assembler.ToGoodReceiptsList(goodReceiptsDao.List);
                message.Pagination = Assembler.Assembler.ToPagination(goodReceiptsDao.Pagination);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        

        /// <summary>
        /// Receipt counterpart of the delivery rollback: it finds the movements tagged with this
        /// receiptId and logically deletes each one, skipping a null result. It has no transaction
        /// of its own.
        /// </summary>
        private async Task Rollback_Stock(Data.GoodReceipt goodReceipt)
        {
            var stockmovements =
                    (await
                        _miteNiaGestionDalService.Instance.GetStockMovementsAsync(receiptId: goodReceipt.Id))
                        ?.List;
            if (stockmovements != null && stockmovements.Any())
            {
                foreach (var item in stockmovements)
                {
                    await this.DeleteStockMovementLogicalAsync(item.Id);
                }
            }
        }

        /// <summary>
        /// Purpose : Delete GoodReceipt
        /// </summary>
        /// <param name="Id">Id is used for delete</param>
        /// <returns>Service Message returned with deleted item</returns>
        public async Task<ServiceMessage<Data.GoodReceipt>> DeleteGoodReceiptAsync(int Id)
        {
            var message = new ServiceMessage<Data.GoodReceipt>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The stock-movement deletes and the receipt delete commit together only if
                // Complete is reached. Any exception disposes the scope uncompleted before the
                // catch logs it.
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    var stockMvts =
                        (await _miteNiaGestionDalService.Instance.GetStockMovementsAsync(receiptId: Id))?.List;
                    if (stockMvts != null)
                    {
                        foreach (var item in stockMvts) await DeleteStockMovementLogicalAsync(item.Id);
                    }

                    await _miteNiaGestionDalService.Instance.DeleteGoodReceiptAsync(Id);
                    scope.Complete();
                }
                
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Purpose : Transfer a GoodReceipt
        /// </summary>
        /// <param name="id">Id is used for transfer</param>
        /// <returns>Confirmation message and id of the created invoice</returns>
        private async Task<List<string>> TransferGoodReceipt(int id, ItemsEnum target, int userId)
        {
            // If any supplier invoice already references this receipt, the transfer is refused
            // whatever the target, and the message names that invoice's number.
            var supplierInvoices = await this._miteNiaGestionDalService.Instance.GetSupplierInvoicesAsync(receiptId:id);
            if (supplierInvoices != null && supplierInvoices.List.Any())
            {
                throw new InvalidOperationException("L'opération est échouée car ce Bon de Réception est déjà transferé en facture N° " + supplierInvoices.List.First().Number);
            }

            // Only SupplierInvoice is handled; any other target returns null.
            if (target == ItemsEnum.SupplierInvoice)
            {
                var receipt =
                        (await
                            this._miteNiaGestionDalService.Instance.GetGoodReceiptsAsync(id)).List
                            .FirstOrDefault();
                var oldItems =
                        await _miteNiaGestionDalService.Instance.GetGoodReceiptItemsAsync(receiptId: id);
                
                // Old is taken before the receipt is modified, with Number cleared, so the later
                // Transfer audit records Number changing from empty to the invoice number.
                var Old = GenericAssembler.AssemblerToView<Data.GoodReceipt>(receipt);
                Old.Number = string.Empty;
                Old.UserId = userId;
                // The invoice fields, ExerciceId included, are copied from the receipt, and then
                // the receipt link, today's date, IsValidated = false and a fresh reference
                // overwrite them.
                var invoice = GenericAssembler.AssemblerToView<Dao.SupplierInvoiceDao>(receipt);
                invoice.ReceiptId = id;
                invoice.Date = DateTime.Today;
                invoice.IsValidated = false;
                // The reference is fetched before the scope opens, so it is outside the rollback
                // if the inserts fail.
                invoice.Number = await GetReference(ItemsEnum.SupplierInvoice, invoice.ExerciceId);
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    await this._miteNiaGestionDalService.Instance.CreateSupplierInvoiceAsync(invoice);
                    var sInvoice = GenericAssembler.AssemblerToView<Data.SupplierInvoice>(invoice);
                    sInvoice.UserId = userId;
                    await AddAudit("Add", null, sInvoice);

                    if (oldItems != null && oldItems.Any())
                    {
                        foreach (var item in oldItems)
                        {
                            var invoiceItem = GenericAssembler.AssemblerToView<Dao.SupplierInvoiceItemDao>(item);
                            // Each receipt item becomes an invoice item linked by invoice.Id,
                            // which is read after the create above and so depends on that call
                            // filling it in.
                            invoiceItem.InvoiceId = invoice.Id;
                            await this._miteNiaGestionDalService.Instance.CreateSupplierInvoiceItemAsync(invoiceItem);
                        }
                    }

                    // The receipt is flagged as transferred and given a new Etag inside the same
                    // transaction as the invoice inserts.
                    receipt.IsTransferred = true;
                    receipt.Etag = Guid.NewGuid();

                    await _miteNiaGestionDalService.Instance.UpdateGoodReceiptAsync(receipt);

                    scope.Complete();
                }

                // This audit runs after commit, so a failure here leaves the invoice and the
                // transferred flag in place.
                var New = GenericAssembler.AssemblerToView<Data.GoodReceipt>(receipt);
                New.Number = invoice.Number;
                New.UserId = userId;
                await AddAudit("Transfer", Old, New);
                // Returns the confirmation text first and the new invoice id as a string second.
                return new List<string>() { "Le Bon de Réception N° " + receipt.Number + " est bien transferé en facture N° " + invoice.Number, $"{invoice.Id}" };
            }
            return null;
        }      
    }
}
