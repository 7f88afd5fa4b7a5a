// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.CustomerInvoice.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   DeleteCustomerInvoiceAsync -> kept in MiteNiaGestionService.CustomerDocumentDeletes.cs
//   DeleteCustomerInvoiceItemAsync -> kept in MiteNiaGestionService.CustomerDocumentDeletes.cs
//   DeleteCustomerInvoiceOtherTaxeAsync -> kept in MiteNiaGestionService.CustomerDocumentDeletes.cs
//   GetCustomerInvoiceItemsAsync -> kept in MiteNiaGestionService.CustomerDocumentLines.cs
//   SaveCustomerInvoiceAsync -> kept in MiteNiaGestionService.SaveCustomerInvoice.cs
//   SaveCustomerInvoiceOtherTaxeAsync -> kept in MiteNiaGestionService.SaveCustomerInvoiceTaxAndOrder.cs
//   TransferCustomerInvoice -> kept in MiteNiaGestionService.TransferCustomerInvoice.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Deletes only the invoice row through the DAL. No audit is written, and no line, expense
        /// or stock movement is touched here.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerInvoice>> DeleteCustomerInvoiceAsync(Int32 id)
        {
            ServiceMessage<Data.CustomerInvoice> message = new ServiceMessage<Data.CustomerInvoice>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaGestionDalService.Instance.DeleteCustomerInvoiceAsync(id);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.Service, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }
        /// <summary>
        /// Looks the line up first so the Delete audit carries its old value, then deletes it. A
        /// failed or empty lookup leaves the old value null.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerInvoiceItem>> DeleteCustomerInvoiceItemAsync(Int32 id, Int32? userId = null)
        {
            ServiceMessage<Data.CustomerInvoiceItem> message = new ServiceMessage<Data.CustomerInvoiceItem>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var currentItem = await this.GetCustomerInvoiceItemsAsync(id: id);

                await _miteNiaGestionDalService.Instance.DeleteCustomerInvoiceItemAsync(id);
                await this.AddAudit("Delete", currentItem?.List?.FirstOrDefault(), null);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.Service, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }
        /// <summary>
        /// Follows the same pattern as the line delete: read the other tax for the audit, delete
        /// it, then audit with the old value and a null new value.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerInvoiceOtherTaxe>> DeleteCustomerInvoiceOtherTaxeAsync(Int32 id, Int32? userId = null)
        {
            ServiceMessage<Data.CustomerInvoiceOtherTaxe> message = new ServiceMessage<Data.CustomerInvoiceOtherTaxe>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var currentItem = await this.GetCustomerInvoiceOtherTaxesAsync(id: id);
                await _miteNiaGestionDalService.Instance.DeleteCustomerInvoiceOtherTaxeAsync(id);
                await this.AddAudit("Delete", currentItem?.List?.FirstOrDefault(), null);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.Service, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }
        /// <summary>
        /// id selects a single line and invoiceId selects all lines of an invoice. Both are
        /// forwarded to the DAL unchanged, and the assembler maps the rows.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerInvoiceItem>> GetCustomerInvoiceItemsAsync(Int32? id = null, Int32? invoiceId = null)
        {
            ServiceMessage<Data.CustomerInvoiceItem> message = new ServiceMessage<Data.CustomerInvoiceItem>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetCustomerInvoiceItemsAsync(id,
                    invoiceId: invoiceId);
                message.List = Assembler.Assembler.ToCustomerInvoicesItemsList(result);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.Service, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }
        /// <summary>
        /// Saves an invoice and keeps stock in step with its status. The stored invoice is read
        /// first; a zero Id then creates the invoice and any other Id updates it, each followed by
        /// an audit. Stock is booked with Update_stock when an invoice becomes Validated. It is
        /// undone with Rollback_Stock when a non-draft stored invoice is saved with a status other
        /// than Validated. The saved invoice is returned as a one-element list, and errors are
        /// logged and reported in the message.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerInvoice>> SaveCustomerInvoiceAsync(Data.CustomerInvoice customerInvoice)
        {
            ServiceMessage<Data.CustomerInvoice> message = new ServiceMessage<Data.CustomerInvoice>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // This read must come before the update, because it gives the audit its old value
                // and the stock logic the previous status.
                var currentItem = await this.GetCustomerInvoicesAsync(customerInvoice.Id);
                if (customerInvoice.Id == 0)
                {
                    customerInvoice.Id = (await _miteNiaGestionDalService.Instance.CreateCustomerInvoiceAsync(Assembler.Assembler.ToCustomerInvoiceDao(customerInvoice))).Id;
                    await this.AddAudit("Create", null, customerInvoice);

                    // An invoice created already Validated books its stock at once; an invoice
                    // created with any other status books nothing.
                    if (customerInvoice.DocumentStatus == DocumentStatusEnum.Validated)
                        await this.Update_stock(customerInvoice);

                    // DocumentNumber is read back from the stored row rather than taken from the
                    // input, so the caller gets the number the data layer holds. It is null if the
                    // reload finds nothing.
                    customerInvoice.DocumentNumber = (await this._miteNiaGestionDalService.Instance.GetCustomerInvoicesAsync(customerInvoice.Id))?.List?.FirstOrDefault()?.DocumentNumber;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateCustomerInvoiceAsync(Assembler.Assembler.ToCustomerInvoiceDao(customerInvoice));
                    await this.AddAudit("Update", currentItem?.List?.FirstOrDefault(), customerInvoice);

                    // Stock moves only on a status change from Draft: Draft to Validated books it,
                    // and Draft to any other status does nothing.
                    if (currentItem?.List?.FirstOrDefault()?.DocumentStatus == DocumentStatusEnum.Draft)
                    {
                        if (customerInvoice.DocumentStatus == DocumentStatusEnum.Validated)
                            await this.Update_stock(customerInvoice);
                    }
                    else
                    {
                        // A stored invoice that was not a draft and stays Validated needs no stock
                        // change; any other new status undoes its stock. A stored status that
                        // cannot be read counts as not Draft, so saving such an invoice with a
                        // non-Validated status also calls Rollback_Stock.
                        if (customerInvoice.DocumentStatus == DocumentStatusEnum.Validated) //Rien a faire
                            ;
                        else
                        {
                            await Rollback_Stock(customerInvoice);
                        }
                    }
                }

                message.List = new List<Data.CustomerInvoice>() { customerInvoice };
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.Service, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }
        /// <summary>
        /// Creates the other tax when its Id is 0 and updates it otherwise, writing an audit each
        /// time. The stored row is read first to give the Update audit its old value.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerInvoiceOtherTaxe>> SaveCustomerInvoiceOtherTaxeAsync(Data.CustomerInvoiceOtherTaxe customerInvoiceOtherTaxe)
        {
            ServiceMessage<Data.CustomerInvoiceOtherTaxe> message = new ServiceMessage<Data.CustomerInvoiceOtherTaxe>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                var currentItem = await this.GetCustomerInvoiceOtherTaxesAsync(id: customerInvoiceOtherTaxe.Id, invoiceId: customerInvoiceOtherTaxe.InvoiceId);
                if (customerInvoiceOtherTaxe.Id == 0)
                {
                    customerInvoiceOtherTaxe.Id = (await _miteNiaGestionDalService.Instance.CreateCustomerInvoiceOtherTaxeAsync(Assembler.Assembler.ToCustomerInvoiceOtherTaxeDao(customerInvoiceOtherTaxe))).Id;
                    // Rank is the number of other taxes on the invoice, counted after the insert,
                    // so the new one is included: an invoice that already has one tax gives the
                    // new one Rank 2. A null DAL result gives 1.
                    customerInvoiceOtherTaxe.Rank = (await _miteNiaGestionDalService.Instance.GetCustomerInvoiceOtherTaxesAsync(invoiceId: customerInvoiceOtherTaxe.InvoiceId))?.Count ?? 1;
                    await this.AddAudit("Create", null, customerInvoiceOtherTaxe);
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateCustomerInvoiceOtherTaxeAsync(Assembler.Assembler.ToCustomerInvoiceOtherTaxeDao(customerInvoiceOtherTaxe));
                    await this.AddAudit("Update", currentItem?.List?.FirstOrDefault(), customerInvoiceOtherTaxe);
                }

                message.List = new List<Data.CustomerInvoiceOtherTaxe>() { customerInvoiceOtherTaxe };
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.Service, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }
        /// <summary>
        /// Copies a customer invoice into a new customer document of the target kind and returns
        /// three strings describing the resulting document: its id, the target name and its number.
        /// The invoice is loaded through the DAL together with its deliveries, other expenses,
        /// other taxes and items. RebuildObject turns it into a receipt-note object, which is saved
        /// through SaveCustomerReceiptNoteAsync. Any exception is logged and the list comes back
        /// empty, since entries are added only at the end.
        /// </summary>
        async private Task<List<String>> TransferCustomerInvoice(Int32 id, Data.Enum.ItemsEnum target, Int32 userId)
        {
            List<String> result = new List<String>();

            try
            {
                Initialize();


                // If no invoice has this id, invoice is null and the next line throws; the catch
                // then returns an empty list.
                var invoice = (await _miteNiaGestionDalService.Instance.GetCustomerInvoicesAsync(id: id))?.List?.FirstOrDefault();
                // Child collections are loaded only when null, so collections already filled on
                // the loaded invoice are kept as they are.
                if (invoice.Deliveries == null)
                    invoice.Deliveries = (await _miteNiaGestionDalService.Instance.GetCustomerInvoiceDeliveriesAsync(invoiceId: invoice.Id))?.List;
                if (invoice.OtherExpenses == null)
                    invoice.OtherExpenses = await _miteNiaGestionDalService.Instance.GetCustomerInvoiceOtherExpensesAsync(invoiceId: invoice.Id);
                if (invoice.OtherTaxes == null)
                    invoice.OtherTaxes = await _miteNiaGestionDalService.Instance.GetCustomerInvoiceOtherTaxesAsync(invoiceId: invoice.Id);
                if (invoice.Items == null)
                    invoice.Items = await _miteNiaGestionDalService.Instance.GetCustomerInvoiceItemsAsync(invoiceId: invoice.Id);

                // id and name start as the source invoice's id and number. For a target outside
                // the two cases below, they are returned unchanged.
                String name = invoice.DocumentNumber;

                switch (target)
                {
                    case ItemsEnum.CustomerReceiptNote:
                        var receiptNote = RebuildObject(invoice);
                        receiptNote.ReceiptNoteDate = DateTime.UtcNow;

                        var targetObject = (await this.SaveCustomerReceiptNoteAsync(receiptNote))?.List?.FirstOrDefault();
                        // If the save fails or returns no object, id becomes 0 and the number
                        // becomes null.
                        id = targetObject?.Id ?? 0;
                        name = targetObject?.DocumentNumber;
                        break;

                    case ItemsEnum.Return:
                        // A return is built with RebuildObject's second argument set to true. Both
                        // its return date and its receipt date are set to the current UTC time,
                        // and it is saved through the same receipt-note save.
                        var returnNote = RebuildObject(invoice, true);
                        returnNote.ReturnDate = DateTime.UtcNow;
                        returnNote.ReceiptNoteDate = DateTime.UtcNow;

                        targetObject = (await this.SaveCustomerReceiptNoteAsync(returnNote))?.List?.FirstOrDefault();

                        id = targetObject?.Id ?? 0;
                        name = targetObject?.DocumentNumber;
                        break;
                }

                // Example: target Return and a saved note with id 57 give "id=57",
                // "target=Return", and "number=" followed by that note's DocumentNumber.
                result.Add("id=" + id);
                result.Add("target=" + target.ToString());
                result.Add("number=" + name);

                return result;
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.Service, e);
            }

            return result;
        }
    }
}
