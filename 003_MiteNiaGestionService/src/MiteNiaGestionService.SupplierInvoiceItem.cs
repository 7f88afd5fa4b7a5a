/*
 * Saves and deletes supplier invoice lines, returning every outcome in a ServiceMessage rather
 * than throwing. Each change gives the parent invoice a new Etag and writes an audit entry filed
 * under that invoice. RenewSupplierInvoiceEtagAsync is also called by the invoice tax methods.
 */
using System.Linq;
using System;
using System.Threading.Tasks;
using MiteNia.Common.Assembler;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        public async Task<ServiceMessage<SupplierInvoiceItem>> SaveSupplierInvoiceItemAsync(SupplierInvoiceItem supplierInvoiceItem)
        {
            var message = new ServiceMessage<SupplierInvoiceItem>();
            // Old stays null for an "Add", so it is audited without a previous snapshot.
            SupplierInvoiceItem Old = null;
            try
            {
                Initialize();
                // Success is set up front; the catch block flips it to false and copies the
                // exception message.
                message.IsOperationSuccess = true;
                var item = GenericAssembler.AssemblerToDB<SupplierInvoiceItemDao>(supplierInvoiceItem);

                if (item != null)
                {
                    // The Etag is renewed before the line is written, and with no transaction
                    // here, a later failure leaves the new Etag in place.
                    await RenewSupplierInvoiceEtagAsync(supplierInvoiceItem.InvoiceId);
                }

                // A new line takes its generated Id, so the invoice's next save updates it.
                if (supplierInvoiceItem.Id == 0)
                    supplierInvoiceItem.Id = (await _miteNiaGestionDalService.Instance.CreateSupplierInvoiceItemAsync(item)).Id;
                else
                {
                    // The stored row is read before the update, because after the write only the
                    // new values remain.
                    Old = GenericAssembler.AssemblerToView<SupplierInvoiceItem>((await _miteNiaGestionDalService.Instance.GetSupplierInvoiceItemsAsync(supplierInvoiceItem.Id)).FirstOrDefault());
                    await _miteNiaGestionDalService.Instance.UpdateSupplierInvoiceItemAsync(item);
                }

                // The action follows Old: with no previous snapshot the entry is "Add", otherwise
                // "Update".
                await AddAudit(Old == null ? "Add" : "Update", Old, supplierInvoiceItem);
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }
        public async Task<ServiceMessage<SupplierInvoiceItem>> DeleteSupplierInvoiceItemAsync(int id, int? userId = null)
        {
            var message = new ServiceMessage<SupplierInvoiceItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The row is read before deletion, because its InvoiceId is needed afterwards for
                // the Etag renewal and the audit entry.
                var Old = GenericAssembler.AssemblerToView<SupplierInvoiceItem>((await _miteNiaGestionDalService.Instance.GetSupplierInvoiceItemsAsync(id)).FirstOrDefault());
                await _miteNiaGestionDalService.Instance.DeleteSupplierInvoiceItemAsync(id);
                await RenewSupplierInvoiceEtagAsync(Old.InvoiceId);
                // The "after" value holds only the invoice id and user, which is enough to file
                // the deletion under the invoice and record who made it.
                var New = new SupplierInvoiceItem { InvoiceId = Old.InvoiceId, UserId = userId };
                await AddAudit("Delete", Old, New);
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }
        private async Task AddAudit(string action, SupplierInvoiceItem oldValue, SupplierInvoiceItem newValue)
        {
            // Line changes are keyed by InvoiceId rather than the line's own Id, so they appear in
            // the invoice's audit history; a missing user is recorded as 1.
            await this.AddAudit(action, ItemsEnum.SupplierInvoice.ToString(), newValue.InvoiceId,
                  newValue.UserId.GetValueOrDefault(1), oldValue, newValue);
        }

        /// <summary>
        /// Gives the supplier invoice a new Etag, so holders of the invoice see it as modified
        /// after one of its lines or taxes changed. An unknown invoice id changes nothing.
        /// </summary>
        private async Task RenewSupplierInvoiceEtagAsync(int invoiceId)
        {
            // The null-conditional chain treats a null result or null list the same as an unknown
            // id.
            var invoice = (await _miteNiaGestionDalService.Instance.GetSupplierInvoicesAsync(invoiceId))?.List?.FirstOrDefault();
            if (invoice != null)
            {
                invoice.Etag = Guid.NewGuid();
                await _miteNiaGestionDalService.Instance.UpdateSupplierInvoiceAsync(invoice);
            }
        }
    }
}
