// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.SupplierOrder.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   SaveSupplierOrderAsync -> kept in MiteNiaGestionService.SaveSupplierOrder.cs
//   TransferSupplierOrder -> another name for TransfertOrderToSuppleirInvoice (MiteNiaGestionService.TransferSupplierOrder.cs, the fuller supplier order to invoice or receipt transfer); this copy checks credit notes by an order id they do not carry and sets an IsDelivered flag the order lacks
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Saves a supplier order header through its DAO. Old and New are members of the instance,
        /// not locals. They keep their values after the call and are overwritten by the next save
        /// or delete that sets them. The audit compares states that were read back from the store.
        /// </summary>
        public async Task<ServiceMessage<SupplierOrder>> SaveSupplierOrderAsync(SupplierOrder supplierOrder)
        {
            var message = new ServiceMessage<SupplierOrder>();
            // Old is cleared before the try block, so a value left over from an earlier call is
            // never reused.
            Old = null;
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The order is mapped to a DAO once. Both the create and update paths then work on
                // that same DAO.
                var order = GenericAssembler.AssemblerToDao<SupplierOrderDao>(supplierOrder);
                if (supplierOrder.Id == 0)
                {
                    // The number is put on the DAO before the insert, so the stored order carries
                    // it.
                    order.Number = await GetReference(ItemsEnum.SupplierOrder, supplierOrder.ExerciceId);
                    await _miteNiaGestionDalService.Instance.CreateSupplierOrderAsync(order);
                    // The Id and Number are read back from the DAO after the create call and
                    // copied onto the caller's object.
                    supplierOrder.Id = order.Id;
                    supplierOrder.Number = order.Number;
                    // New is re-read from the store so the "Add" audit records the persisted order
                    // instead of the input.
                    New = GenericAssembler.AssemblerToView<SupplierOrder>((await _miteNiaGestionDalService.Instance.GetSupplierOrdersAsync(supplierOrder.Id)).List.ToFirstSupplierOrder());
                    await this.AddAudit("Add", null, New);
                }
                else
                {
                    // Old is read before the update and New after it, so the "Update" audit
                    // compares two stored states.
                    Old = GenericAssembler.AssemblerToView<SupplierOrder>((await _miteNiaGestionDalService.Instance.GetSupplierOrdersAsync(supplierOrder.Id)).List.ToFirstSupplierOrder());
                    await _miteNiaGestionDalService.Instance.UpdateSupplierOrderAsync(order);
                    New = GenericAssembler.AssemblerToView<SupplierOrder>((await _miteNiaGestionDalService.Instance.GetSupplierOrdersAsync(supplierOrder.Id)).List.ToFirstSupplierOrder());
                    await AddAudit("Update", Old, New);
                }
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.SmartBilling, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }
        /// <summary>
        /// Turns a supplier order into a supplier invoice. First it checks that the order has no
        /// credit note and no invoice yet, and throws InvalidOperationException naming the first
        /// one found. For the SupplierInvoice target it creates the invoice and its lines, audits,
        /// and marks the order delivered. For any other target the checks still run and null is
        /// returned.
        /// </summary>
        private async Task<List<string>> TransferSupplierOrder(int id, ItemsEnum target, int userId)
        {
            #region Validate

            var haves = await _miteNiaGestionDalService.Instance.GetSupplierHavesAsync(orderId: id);
            if (haves != null && haves.List != null && haves.List.Any())
            {
                // The check stops the transfer with an exception instead of returning a message,
                // so the caller has to catch it to show the text.
                throw new InvalidOperationException("L'operation n'est pas réussi, cette commande est déjà transferée en avoir N° " + haves.List.First().Number);
            }
            var invoices = await _miteNiaGestionDalService.Instance.GetSupplierInvoicesAsync(orderId: id);
            if (invoices != null && invoices.List != null && invoices.List.Any())
            {
                throw new InvalidOperationException("L'operation n'est pas réussi, cette commande est déjà transferée en facture N° " + invoices.List.First().Number);
            }

            #endregion Validate

            if (target == ItemsEnum.SupplierInvoice)
            {
                #region Supplier Info And Items

                var order = (await _miteNiaGestionDalService.Instance.GetSupplierOrdersAsync(id)).List.FirstOrDefault();
                var items = await _miteNiaGestionDalService.Instance.GetSupplierOrderItemsAsync(orderId: id);

                #endregion

                #region Create SupplierInvoice +  Item
                // The invoice starts as a mapping of the order. OrderId, Date, IsValidated, Status
                // and Number are then overwritten. DateTime.Today gives the current date with no
                // time part.
                var invoice = GenericAssembler.AssemblerToView<SupplierInvoiceDao>(order);
                invoice.OrderId = id;
                invoice.Date = DateTime.Today;
                invoice.IsValidated = false;
                invoice.Status = false;
                // The invoice number is taken in the order's exercice.
                invoice.Number = await GetReference(target, order.ExerciceId);
                // invoice.Id is used after this call, both to attach the lines and in the returned
                // result.
                await _miteNiaGestionDalService.Instance.CreateSupplierInvoiceAsync(invoice);

                #endregion

                #region Add audit
                // This local New hides the instance member New inside this method, so the member
                // Old and New values are left untouched.
                var New = GenericAssembler.AssemblerToView<SupplierInvoice>(invoice);
                New.ExerciceId = invoice.ExerciceId;
                New.UserId = userId;
                await AddAudit("Add", null, New);
                #endregion

                #region Create SupplierInvoice Item

                // Each order line is mapped to an invoice line and attached to the new invoice's
                // Id. A null or empty line set leaves the invoice with no lines.
                if (items != null && items.Any())
                {
                    foreach (var item in items)
                    {
                        var invoiceItem = GenericAssembler.AssemblerToView<SupplierInvoiceItemDao>(item);
                        invoiceItem.InvoiceId = invoice.Id;
                        await _miteNiaGestionDalService.Instance.CreateSupplierInvoiceItemAsync(invoiceItem);
                    }
                }

                #endregion

                #region Update Order IsDelivered
                order.IsDelivered = true;
                await _miteNiaGestionDalService.Instance.UpdateSupplierOrderAsync(order);
                #endregion

                // The result holds the confirmation text first and the new invoice Id second.
                // String.Format turns an Id of 42 into "42".
                return new List<string>(){ "La commande N° " + order.Number + " est bien transferée en facture N° " + invoice.Number, String.Format("{0}", invoice.Id) };
            }
            return null;
        }
    }
}
