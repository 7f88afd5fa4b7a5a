/*
 * Lists, saves and deletes supplier advances through the data layer; each public method logs any
 * exception and returns it as a failed ServiceMessage. Saving a new advance first derives its
 * Number from the fiscal year of its linked invoice, order or goods receipt. It then creates the
 * record and copies the generated Id back. An existing advance is simply updated.
 */
using MiteNia.Common.Communication;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Filters pass through unchanged, with page defaulting to 1 and size to 200; data-layer
        /// rows and pagination are mapped back to service types.
        /// </summary>
        public async Task<ServiceMessage<SupplierAdvance>> GetSupplierAdvancesAsync(
   int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null,
   int? exerciceId = null, int? invoiceId = null, int? receiptId = null, int page = 1, int size = 200)
        {
            var message = new ServiceMessage<SupplierAdvance>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetSupplierAdvancesAsync(id, keyword, startDate,
                    endDate, supplierId, exerciceId,
             invoiceId, receiptId, null, page, size);
                message.List = Assembler.Assembler.ToSupplierAdvancesList(result.List);
                message.Pagination = Assembler.Assembler.ToPagination(result.Pagination);
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        public async Task<ServiceMessage<SupplierAdvance>> SaveSupplierAdvanceAsync(SupplierAdvance supplierAdvance)
        {
            var message = new ServiceMessage<SupplierAdvance>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // An Id of 0 marks a new advance; any other value is treated as an existing record
                // to update.
                if (supplierAdvance.Id == 0)
                {
                    // generate Number
                    if (supplierAdvance.InvoiceId != null)
                    {
                        // The linked document is fetched through the public lookup; if it is
                        // missing, or the lookup fails and returns no list, Number keeps whatever
                        // the caller supplied.
                        var invoice = (await GetSupplierInvoicesAsync(supplierAdvance.InvoiceId)).List?.FirstOrDefault();
                        if (invoice != null)
                            supplierAdvance.Number =
                                await GetReference(ItemsEnum.SupplierDeposite, invoice.ExerciceId);
                    }
                    else if (supplierAdvance.OrderId != null)
                    {
                        // Checked only when no invoice is linked, and a receipt only when neither
                        // an invoice nor an order is, so the first link found decides the fiscal
                        // year.
                        var order = (await GetSupplierOrdersAsync(supplierAdvance.OrderId)).List?.FirstOrDefault();
                        if (order != null)
                            supplierAdvance.Number =
                                await GetReference(ItemsEnum.SupplierDeposite, order.ExerciceId);
                    }
                    else if (supplierAdvance.ReceiptId != null)
                    {
                        var receipt = (await GetGoodReceiptsAsync(supplierAdvance.ReceiptId)).List?.FirstOrDefault();
                        if (receipt != null)
                            supplierAdvance.Number =
                                await GetReference(ItemsEnum.SupplierDeposite, receipt.ExerciceId);
                    }

                    // The number is generated before the insert, so the created record already
                    // carries it.
                    var savedSupplierAdvance =
                        await _miteNiaGestionDalService.Instance.CreateSupplierAdvanceAsync(
                            supplierAdvance.ToSupplierAdvanceDao());
                    // Copying the new Id back lets the reply, and any later save of the same
                    // object, refer to the stored record instead of inserting again.
                    supplierAdvance.Id = savedSupplierAdvance.Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateSupplierAdvanceAsync(
                        supplierAdvance.ToSupplierAdvanceDao());
                }

                // The reply echoes the caller's object with Id and Number filled in, not a fresh
                // read from the data layer.
                message.List = new List<SupplierAdvance>() { supplierAdvance };
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        public async Task<ServiceMessage<SupplierAdvance>> DeleteSupplierAdvanceAsync(int Id)
        {
            var message = new ServiceMessage<SupplierAdvance>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // No status or linked-document checks are made here; the delete goes straight to
                // the data layer.
                await _miteNiaGestionDalService.Instance.DeleteSupplierAdvanceAsync(Id);

            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
    }
}
