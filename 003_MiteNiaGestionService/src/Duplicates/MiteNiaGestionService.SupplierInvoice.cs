// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.SupplierInvoice.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   DeleteSupplierInvoiceAsync -> kept in MiteNiaGestionService.SupplierDocumentDeletes.cs
//   SaveSupplierInvoiceAsync -> kept in MiteNiaGestionService.SaveSupplierInvoice.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Deletes a supplier invoice by Id straight through the DAL. Nothing is read beforehand
        /// and no audit entry is written. The message that comes back holds only the success flag
        /// and any error.
        /// </summary>
        public async Task<ServiceMessage<SupplierInvoice>> DeleteSupplierInvoiceAsync(int Id)
        {
            var message = new ServiceMessage<SupplierInvoice>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaGestionDalService.Instance.DeleteSupplierInvoiceAsync(Id);

            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.MiteNia_Gestion_Service, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Saves a supplier invoice header. On create it takes a number from the exercice of the
        /// linked order or receipt. It audits the change, saves the lines when any are sent, and
        /// calls a stock rollback when the stored invoice had been validated.
        /// </summary>
        public async Task<ServiceMessage<SupplierInvoice>> SaveSupplierInvoiceAsync(SupplierInvoice supplierInvoice)
        {
            var message = new ServiceMessage<SupplierInvoice>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // On create this blank invoice serves as the previous state, both for the audit
                // and for the Valider check below.
                var oldSupplierInvoice = new SupplierInvoice();


                if (supplierInvoice.Id == 0)
                {
                    // The order wins over the receipt. With OrderId 5 and ReceiptId 9, the number
                    // comes from order 5's exercice. With OrderId null and ReceiptId 9, it comes
                    // from receipt 9. If the linked record is not found, or neither id is set,
                    // Number keeps its incoming value.
                    if (supplierInvoice.OrderId != null)
                    {
                        var order = (await GetSupplierOrdersAsync(supplierInvoice.OrderId)).List?.FirstOrDefault();
                        if (order != null)
                            supplierInvoice.Number =
                                  await GetReference(ItemsEnum.SupplierInvoice, order.ExerciceId);
                    }
                    else if (supplierInvoice.ReceiptId != null)
                    {
                        var receipt = (await GetGoodReceiptsAsync(supplierInvoice.ReceiptId)).List?.FirstOrDefault();
                        if (receipt != null)
                            supplierInvoice.Number =
                                  await GetReference(ItemsEnum.SupplierInvoice, receipt.ExerciceId);
                    }
                    var savedSupplierInvoice =
                        await _miteNiaGestionDalService.Instance.CreateSupplierInvoiceAsync(
                            supplierInvoice.ToSupplierInvoiceDao());
                    // The new key is copied back so that the line save and the returned invoice
                    // both use it.
                    supplierInvoice.Id = savedSupplierInvoice.Id;
                    await AddAudit("Add", oldSupplierInvoice, supplierInvoice);
                }
                else
                {
                    var savedSupplierInvoice =
                        await _miteNiaGestionDalService.Instance.GetSupplierInvoicesAsync(supplierInvoice.Id);
                    // The stored invoice is read before the update and becomes the old state for
                    // the audit and for the status check.
                    oldSupplierInvoice = savedSupplierInvoice.List.FirstOrDefault().ToSupplierInvoice();

                    await _miteNiaGestionDalService.Instance.UpdateSupplierInvoiceAsync(
                        supplierInvoice.ToSupplierInvoiceDao());
                    await AddAudit("Update", oldSupplierInvoice, supplierInvoice);
                }

                // The line save runs only when InvoiceItems holds at least one entry, and it uses
                // the Id that is now set.
                if (supplierInvoice.InvoiceItems != null && supplierInvoice.InvoiceItems.Count > 0)
                {
                    await UpdateSupplierInvoiceItemsAsync(supplierInvoice.Id, supplierInvoice.InvoiceItems);

                }

                // Rollback_Stock receives the previous state only when that state had the Valider
                // status. On create the blank invoice is used for this comparison.
                if (oldSupplierInvoice.StatusId == (int)StatusSupplierInvoiceEnum.Valider)
                {
                    await Rollback_Stock(oldSupplierInvoice);
                }

                // The incoming object is returned, carrying the Id assigned on create.
                message.List = new List<SupplierInvoice>() { supplierInvoice };
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.MiteNia_Gestion_Service, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
    }
}
