/*
 * Lists, saves and deletes the other-tax rows of a supplier invoice, reporting each outcome
 * through a ServiceMessage. Saves and deletes renew the parent invoice's Etag through
 * RenewSupplierInvoiceEtagAsync and write audit entries filed under that invoice. They follow the
 * same order as the invoice-line methods: renew the Etag, write the row, then audit.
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
        public async Task<ServiceMessage<SupplierInvoiceOtherTaxe>> GetSupplierInvoiceOtherTaxesAsync(int? id = null, int? invoiceId = null)
        {
            var message = new ServiceMessage<SupplierInvoiceOtherTaxe>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Both filters go to the data layer unchanged, and the returned rows are converted
                // to view objects.
                message.List = (await _miteNiaGestionDalService.Instance.GetSupplierInvoiceOtherTaxesAsync(id, invoiceId)).ToSupplierInvoiceOtherTaxesList();
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }
        public async Task<ServiceMessage<SupplierInvoiceOtherTaxe>> SaveSupplierInvoiceOtherTaxeAsync(SupplierInvoiceOtherTaxe supplierInvoiceOtherTaxe)
        {
            var message = new ServiceMessage<SupplierInvoiceOtherTaxe>();
            SupplierInvoiceOtherTaxe Old = null;
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var item = GenericAssembler.AssemblerToDB<SupplierInvoiceOtherTaxeDao>(supplierInvoiceOtherTaxe);

                if (item != null)
                {
                    // The Etag is renewed before the tax row is written and outside any
                    // transaction, so it stays renewed even if the write fails.
                    await RenewSupplierInvoiceEtagAsync(supplierInvoiceOtherTaxe.InvoiceId);
                }

                // Unlike the invoice-line save, the new row's generated Id is not copied back onto
                // the argument.
                if (supplierInvoiceOtherTaxe.Id == 0)
                    await _miteNiaGestionDalService.Instance.CreateSupplierInvoiceOtherTaxeAsync(item);
                else
                {
                    // The previous values are captured before the update so the audit can show the
                    // change.
                    Old = GenericAssembler.AssemblerToView<SupplierInvoiceOtherTaxe>((await _miteNiaGestionDalService.Instance.GetSupplierInvoiceOtherTaxesAsync(supplierInvoiceOtherTaxe.Id)).FirstOrDefault());
                    await _miteNiaGestionDalService.Instance.UpdateSupplierInvoiceOtherTaxeAsync(item);
                }

                // The action is chosen from the argument's Id; because a created row's Id is not
                // written back, a new tax (Id 0) is still audited as "Add".
                await AddAudit(supplierInvoiceOtherTaxe.Id == 0 ? "Add" : "Update", Old, supplierInvoiceOtherTaxe);
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }
        public async Task<ServiceMessage<SupplierInvoiceOtherTaxe>> DeleteSupplierInvoiceOtherTaxeAsync(int id, int? userId = null)
        {
            var message = new ServiceMessage<SupplierInvoiceOtherTaxe>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The row is read before deletion so its InvoiceId is still available for the Etag
                // renewal and the audit.
                var Old = GenericAssembler.AssemblerToView<SupplierInvoiceOtherTaxe>((await _miteNiaGestionDalService.Instance.GetSupplierInvoiceOtherTaxesAsync(id)).FirstOrDefault());
                await _miteNiaGestionDalService.Instance.DeleteSupplierInvoiceOtherTaxeAsync(id);
                await RenewSupplierInvoiceEtagAsync(Old.InvoiceId);
                // The "after" value carries only the invoice id and the deleting user, because the
                // row no longer exists.
                var New = new SupplierInvoiceOtherTaxe { InvoiceId = Old.InvoiceId, UserId = userId };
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
        private async Task AddAudit(string action, SupplierInvoiceOtherTaxe oldValue, SupplierInvoiceOtherTaxe newValue)
        {
            // Tax changes are audited under the parent invoice's id; a missing user is recorded as
            // 1.
            await this.AddAudit(action, ItemsEnum.SupplierInvoice.ToString(), newValue.InvoiceId,
                  newValue.UserId.GetValueOrDefault(1), oldValue, newValue);
        }
    }
}
