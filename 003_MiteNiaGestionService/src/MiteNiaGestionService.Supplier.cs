/*
 * Turns a supplier invoice into a SupplierHave record, posts invoice lines to stock, and routes
 * invoice audits to the shared audit writer. TransferSupplierInvoice first rejects an invoice that
 * already has haves. It then copies the invoice and each of its items into a new have and its
 * items, and flags the invoice as transferred. These writes happen inside one TransactionScope,
 * and the audit entry for the transfer is written after the scope ends. Update_stock resolves the
 * invoice's company and warehouses once, then records one inbound movement per invoice line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Transactions;
using MiteNia.Common.Assembler;
using MiteNia.Common.Communication;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        private async Task<List<string>> TransferSupplierInvoice(int id, ItemsEnum target, int userId)
        {
            #region Validate

            // Any SupplierHave already linked to this invoice blocks a second transfer, and the
            // error names the first such have's number.
            var haves = await _miteNiaGestionDalService.Instance.GetSupplierHavesAsync(invoiceId: id);
            if (haves != null && haves.List != null && haves.List.Any())
            {
                throw new InvalidOperationException("L'operation n'est pas réussi, cette facture est déjà transferée en avoir N° " + haves.List.First().Number);
            }

            #endregion Validate

            // Only the SupplierHave target does anything; any other target passes validation and
            // returns null without writing.
            if (target == ItemsEnum.SupplierHave)
            {
                #region Supplier Info And Items

                // The invoice and its items are read before the transaction scope opens, so these
                // reads are outside it.
                var invoice = (await _miteNiaGestionDalService.Instance.GetSupplierInvoicesAsync(id)).List.FirstOrDefault();
                var items = await _miteNiaGestionDalService.Instance.GetSupplierInvoiceItemsAsync(invoiceId: id);

                #endregion

                #region Add Audit
                // The "before" snapshot is taken before the invoice is changed, with Number
                // blanked so the audit shows the have number appearing only in the "after"
                // snapshot.
                var Old = (SupplierInvoice)GenericAssembler.AssemblerToView<SupplierInvoice>(invoice);
                Old.Number = string.Empty;
                Old.UserId = userId;
                #endregion

                #region Create SupplierHave +  Item

                // The have starts as a field copy of the invoice, then is linked back to it, dated
                // today and left unvalidated with a false status.
                var have = GenericAssembler.AssemblerToView<SupplierHaveDao>(invoice);
                have.InvoiceId = id;
                have.Date = DateTime.Today;
                have.IsValidated = false;
                have.Status = false;
                // The have's reference number is fetched before the scope opens, so obtaining it
                // is not part of the transaction.
                have.Number = await GetReference(ItemsEnum.SupplierHave, invoice.ExerciceId);
                // Async flow is enabled so the ambient transaction survives the awaits below; if
                // an exception skips Complete, disposing the scope rolls back the have, its items
                // and the invoice update together.
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    await _miteNiaGestionDalService.Instance.CreateSupplierHaveAsync(have);

                    #endregion

                    #region Add audit

                    // The item rows below take have.Id, so they depend on the create call having
                    // filled in the new id.
                    var SHave = GenericAssembler.AssemblerToView<SupplierHave>(have);
                    SHave.UserId = userId;
                    await AddAudit("Add", null, SHave);
                    #endregion

                    #region Create SupplierHave Item

                    if (items != null && items.Any())
                    {
                        foreach (var item in items)
                        {
                            var invoiceItem = GenericAssembler.AssemblerToView<SupplierHaveItemDao>(item);
                            invoiceItem.HaveId = have.Id;
                            await _miteNiaGestionDalService.Instance.CreateSupplierHaveItemAsync(invoiceItem);
                        }
                    }

                    #endregion

                    #region Update Invoice IsTransferred

                    // A fresh Etag marks the invoice as modified for anyone holding an older copy.
                    invoice.IsTransferred = true;
                    invoice.Etag = Guid.NewGuid();
                    await _miteNiaGestionDalService.Instance.UpdateSupplierInvoiceAsync(invoice);

                    scope.Complete();
                }

                #endregion

                #region Add audit
                // The "after" snapshot carries the have's number, so the Transfer audit pairs a
                // blank number with the number just issued.
                var New = (SupplierInvoice)GenericAssembler.AssemblerToView<SupplierInvoice>(invoice);
                New.Number = have.Number;
                New.UserId = userId;
                await AddAudit("Transfer", Old, New);
                #endregion

                // Returns two strings: a confirmation text and the new have's id as text, for
                // example invoice F12 moved to have A3 with id 57 gives ["La facture N° F12 est
                // bien transferée en avoir N° A3", "57"].
                return new List<string>(){ "La facture N° " + invoice.Number + " est bien transferée en avoir N° " + have.Number, String.Format("{0}", have.Id) };
            }
            return null;
        }
        /// <summary>
        /// Each line is posted as an In movement at its price without tax, tagged with the invoice
        /// id and number so the movement can be traced back to the invoice.
        /// </summary>
        protected async Task Update_stock(SupplierInvoice invoice)
        {
            var companyId = await GetCompanyId(invoice.ExerciceId);
            var warehouseList = await _miteNiaGestionDalService.Instance.GetWarehousesAsync(companyId);
            var company = (await _miteNiaGestionDalService.Instance.GetCompanysAsync(companyId)).FirstOrDefault();
            var items = await _miteNiaGestionDalService.Instance.GetSupplierInvoiceItemsAsync(invoiceId: invoice.Id);
            foreach (var item in items)
            {
                await SetProductStockAsync(warehouseList, company, item.ProductId, item.Quantity, item.WithoutTaxUnitPrice, MovementTypeEnum.In, invoice.ExerciceId, invoice.Id, number: invoice.Number);
            }
        }

        /// <summary>
        /// Audits are keyed by the invoice Id, and a missing UserId is recorded as user 1.
        /// </summary>
        private async Task AddAudit(string action, SupplierInvoice oldValue, SupplierInvoice newValue)
        {
            await this.AddAudit(action, ItemsEnum.SupplierInvoice.ToString(), newValue.Id,
                  newValue.UserId.GetValueOrDefault(1), oldValue, newValue);
        }
    }
}
