// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.TransferQuotation.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   TransferGoodReceipt -> kept in MiteNiaGestionService-GoodReceipt.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Methode de transfert d'un bon reception
        /// </summary>
        /// <param name="id"></param>
        /// <param name="target"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<List<string>> TransferGoodReceipt(int id, Data.Enum.ItemsEnum target, int userId)
        {
            // Looks up supplier invoices that already point at this receipt through receiptId.
            // Only the first page of up to 200 is read, and that is enough because any hit stops
            // the transfer.
            MiteNia.Gestion.Dal.Dao.PaginatedResult<MiteNia.Gestion.Dal.Dao.SupplierInvoiceDao> somethingResult = await _miteNiaGestionDalService.Instance.GetSupplierInvoicesAsync(null, null, null, null, null, null, null, null, receiptId: id, exerciceId: null, pageNumber: 1, pageSize: 200);
            // This refuses a second transfer by throwing with the first linked invoice's number.
            // It runs before the target is checked, so it applies whatever target is asked for.
            if (somethingResult != null && somethingResult.List != null && somethingResult.List.Any())
            {
                throw new InvalidOperationException("L'operation n'est pas réussi, ce bon de réception est déjà transferé en facture N° " + somethingResult.List.First().Number);
            }
            // Only a supplier-invoice target is handled. Any other target falls through to return
            // null.
            if (target == Data.Enum.ItemsEnum.SupplierInvoice)
            {
                var goodReceiptResult = await _miteNiaGestionDalService.Instance.GetGoodReceiptsAsync(id, null, null, null, null, null, null, null, pageNumber: 1, pageSize: 200);
                var goodReceipt = goodReceiptResult?.List?.FirstOrDefault();
                var items = await _miteNiaGestionDalService.Instance.GetGoodReceiptItemsAsync(null, id);
                // This is the receipt as it was before the transfer. Its Number is emptied here,
                // while the after-copy gets the invoice number, so the Transfer audit shows the
                // number going from empty to the invoice's.
                Data.GoodReceipt goodReceiptOld = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<Data.GoodReceipt>(goodReceipt);
                goodReceiptOld.Number = string.Empty;
                goodReceiptOld.UserId = userId;

                // The invoice starts as a copy of the receipt's fields. It then gets the ReceiptId
                // back-reference that the check at the top searches for, today's date, an
                // unvalidated state and a new number from GetReference for the receipt's fiscal
                // year.
                MiteNia.Gestion.Dal.Dao.SupplierInvoiceDao invoice = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<MiteNia.Gestion.Dal.Dao.SupplierInvoiceDao>(goodReceipt);
                invoice.ReceiptId = id;
                invoice.Date = DateTime.Today;
                invoice.IsValidated = false;
                invoice.Number = await GetReference(Data.Enum.ItemsEnum.SupplierInvoice, invoice.ExerciceId, null);
                // The invoice is created before its lines, because the lines and the returned
                // message read invoice.Id after this call.
                await _miteNiaGestionDalService.Instance.CreateSupplierInvoiceAsync(invoice);

                Data.SupplierInvoice supplierInvoice = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<Data.SupplierInvoice>(invoice);
                supplierInvoice.UserId = userId;
                await AddAudit("Add", null, supplierInvoice);

                // Each receipt line is copied into an invoice line tied to the new invoice. A null
                // or empty list leaves the invoice with no lines.
                if (items != null && items.Any())
                {
                    foreach (var item in items)
                    {
                        var newSupplierInvoiceItem = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<MiteNia.Gestion.Dal.Dao.SupplierInvoiceItemDao>(item);
                        newSupplierInvoiceItem.InvoiceId = invoice.Id;
                        await _miteNiaGestionDalService.Instance.CreateSupplierInvoiceItemAsync(newSupplierInvoiceItem);
                    }
                }

                // The receipt is flagged as transferred and given a new Etag before it is saved.
                goodReceipt.IsTransferred = true;
                goodReceipt.Etag = Guid.NewGuid();
                await _miteNiaGestionDalService.Instance.UpdateGoodReceiptAsync(goodReceipt);

                Data.GoodReceipt goodReceiptNew = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<Data.GoodReceipt>(goodReceipt);
                goodReceiptNew.Number = invoice.Number;
                goodReceiptNew.UserId = userId;

                await AddAudit("Transfer", goodReceiptOld, goodReceiptNew);

                // Two strings are returned: the user message first, then the new invoice id as
                // text.
                return new List<string>() {
                    $"Le bon de réception N° {goodReceipt.Number} est bien transferé en facture N° {invoice.Number}",
                    $"{invoice.Id}"
                };
            }
            return null;
        }
    }
}
