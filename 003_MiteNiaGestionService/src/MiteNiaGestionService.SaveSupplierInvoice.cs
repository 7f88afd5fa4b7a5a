/*
 * Saves a supplier invoice and its lines inside one ambient transaction. A zero Id creates the
 * invoice, and any other Id reloads the stored copy, compares Etags and updates it. An audit entry
 * is written, each line is saved through SaveSupplierInvoiceItemAsync, and stock is then added or
 * rolled back based on the validation state. Failures are not thrown to the caller; they come back
 * in the ServiceMessage.
 */
namespace MiteNia.Gestion.Service
{
    #region " using "

    using MiteNia.Common.Log;
    using MiteNia.Gestion.Dal;
    using MiteNia.Gestion.Service.Assembler;
    using MiteNia.Gestion.Service.Interface;

    using MiteNia.Common;
    using System;
    using System.ServiceModel;
    using MiteNia.Gestion.Service.Data.Enum;
    using MiteNia.Common.Communication;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Transactions;
    using System.Linq;

    #endregion " using "

    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region "SupplierHaveItem"


        #endregion "SupplierHaveItem"

        #region "Supplier Invoice"

        /// <summary>
        /// Callers must check IsOperationSuccess: on success List holds the invoice with its new Id
        /// and Etag, otherwise ErrorMessage is set.
        /// </summary>
        public async Task<ServiceMessage<Data.SupplierInvoice>> SaveSupplierInvoiceAsync(Data.SupplierInvoice supplierInvoice)
        {
            var sm = new ServiceMessage<Data.SupplierInvoice>();
            try
            {
                Initialize();
                sm.IsOperationSuccess = true;
                // Tri-state flag: null leaves stock alone, true calls Update_stock, false calls
                // Rollback_Stock.
                bool? validate = null;
                // Async flow lets the ambient transaction follow the awaits, so the invoice write,
                // the audit entry and the line saves commit or roll back together.
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, TransactionScopeAsyncFlowOption.Enabled))
                {
                    if (supplierInvoice.Id == 0)
                    {
                        if (string.IsNullOrWhiteSpace(supplierInvoice.Number))
                        {
                            // A number is generated only when none is given; a supplied number is
                            // kept, and a duplicate shows up later as the "unique" error.
                            supplierInvoice.Number = await GetReference(ItemsEnum.SupplierInvoice, supplierInvoice.ExerciceId, null);
                        }
                        // A fresh Etag is stored with every write, so a later save sending the
                        // previous one no longer matches.
                        supplierInvoice.Etag = Guid.NewGuid();
                        var supplierInvoiceDao = await _miteNiaGestionDalService.Instance.CreateSupplierInvoiceAsync(supplierInvoice.ToSupplierInvoiceDao());
                        supplierInvoice.Id = supplierInvoiceDao.Id;
                        await AddAudit("Add", null, supplierInvoice);
                        // Example: a new invoice with IsValidated true and no ReceiptId sets
                        // validate to true, so stock is added; an unvalidated one leaves it null.
                        if (supplierInvoice.IsValidated && supplierInvoice.ReceiptId == null) validate = true;
                    }
                    else
                    {
                        // The stored copy supplies the Etag to compare and the previous validation
                        // flag.
                        var oldSupplierInvoice = (await GetSupplierInvoicesAsync(supplierInvoice.Id, null, null, null, null, null, null, null, null, null, 1, 200)).List?.FirstOrDefault();
                        CheckEtag(oldSupplierInvoice.Etag, supplierInvoice.Etag);
                        supplierInvoice.Etag = Guid.NewGuid();
                        await _miteNiaGestionDalService.Instance.UpdateSupplierInvoiceAsync(supplierInvoice.ToSupplierInvoiceDao());
                        var prefix = "Update";
                        // Example: stored true, sent false, no receipt gives validate false (stock
                        // rolled back) and the audit prefix "Devalidate"; with a receipt, only the
                        // prefix changes.
                        if (oldSupplierInvoice.IsValidated != supplierInvoice.IsValidated)
                        {
                            if (supplierInvoice.ReceiptId == null) validate = supplierInvoice.IsValidated;
                            prefix = supplierInvoice.IsValidated ? "Validate" : "Devalidate";
                        }
                        await AddAudit(prefix, oldSupplierInvoice, supplierInvoice);
                    }
                    if (supplierInvoice.Items != null && supplierInvoice.Items.Any())
                    {
                        foreach (Data.SupplierInvoiceItem item in supplierInvoice.Items)
                        {
                            // Lines take the invoice's Id, which was just assigned for a new
                            // invoice, and its user.
                            item.InvoiceId = supplierInvoice.Id;
                            item.UserId = supplierInvoice.UserId;
                            MiteNia.Common.Communication.ServiceMessage<Data.SupplierInvoiceItem> smInvoiceItem = await SaveSupplierInvoiceItemAsync(item);
                            // Throwing here skips scope.Complete, so the invoice write is undone
                            // too, and the catch reports this line's message.
                            if (!smInvoiceItem.IsOperationSuccess) throw new OperationCanceledException(smInvoiceItem.ErrorMessage);
                        }
                        // Each line renewed the stored Etag; the invoice handed back carries the last.
                        supplierInvoice.Etag = (await _miteNiaGestionDalService.Instance.GetSupplierInvoicesAsync(supplierInvoice.Id)).List[0].Etag;
                    }
                    // Stock moves only for an invoice with no receipt, when the validation flag
                    // changed or the invoice is created validated; for one linked to a receipt,
                    // validate stays null and stock is left untouched here.
                    if (validate.HasValue)
                    {
                        if (validate == true) await Update_stock(supplierInvoice);
                        else await Rollback_Stock(supplierInvoice);
                    }

                    // Reached only when every step succeeded; otherwise disposing the scope rolls
                    // everything back.
                    scope.Complete();
                }
                sm.List = new List<Data.SupplierInvoice> { supplierInvoice };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                sm.IsOperationSuccess = false;
                // Any exception whose message contains "unique", in any case, is reported as a
                // duplicate invoice number.
                if (ex.Message.ToLower().Contains("unique")) sm.ErrorMessage = "Ce numéro '" + supplierInvoice.Number + "' est déjà utilisé, veuillez choisir un autre.";
                else sm.ErrorMessage = ex.Message;
            }
            return sm;
        }


        #endregion "Supplier Invoice"

    }
}
