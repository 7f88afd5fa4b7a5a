/*
 * Converts a quotation into a customer invoice, a customer order or a goods delivery note, as
 * chosen by the target. It first refuses any quotation that one of those three documents already
 * references. It then loads the quotation and its items and, inside one transaction scope, creates
 * the new header, copies every item onto it and marks the quotation as transferred. Audit entries
 * are written for the new document inside the scope and for the transfer after it. On success it
 * returns a French confirmation message and the new document's id.
 */
using System;
using System.Runtime.Caching;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Linq.Expressions;
using System.Threading.Tasks;

using MiteNia.Common.Assembler;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Interface;
using MiteNia.Common.Pattern;
using System.Transactions;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        /// <summary>
        /// userId is stamped onto every audited view, and target picks the branch. Any other target
        /// value returns null after the reads, without writing anything.
        /// </summary>
        public async Task<List<string>> TransferQuotationAsync(int userId, int id, ItemsEnum target)
        {
            // Only whether a match exists matters here. Size 200 limits the fetched page, and the
            // first match's number is quoted in the error. The order and delivery checks below
            // follow the same pattern.
            var customerInvoice = await _miteNiaGestionDalService.Instance.GetCustomerInvoicesAsync(quotationId: id, size: 200);

            if (customerInvoice != null && customerInvoice.List.Any())
                throw new InvalidOperationException("L'operation n'est pas réussi, ce devis est déjà transferé en facture N° " + customerInvoice.List.First().Number);

            var customerOrder = await _miteNiaGestionDalService.Instance.GetCustomerOrdersAsync(
                quotationId: id,
                size: 200);

            if (customerOrder != null && customerOrder.List.Any())
                throw new InvalidOperationException("L'operation n'est pas réussi, ce devis est déjà transferé en commande N° " + customerOrder.List.First().Number);

            var goodDelivery = await _miteNiaGestionDalService.Instance.GetGoodDeliverysAsync(
                quotationId: id,
                size: 200);

            if (goodDelivery != null && goodDelivery.List.Any())
                throw new InvalidOperationException("L'operation n'est pas réussi, ce devis est déjà transferé en bn de livraison N° " + goodDelivery.List.First().Number);

            // The first quotation matching the id is taken. This same object is later modified and
            // written back by UpdateQuotationAsync.
            var quotation = (await _miteNiaGestionDalService.Instance.GetQuotationsAsync(
                id: id,
                size: 200))?.List.FirstOrDefault();

            // Snapshot taken before any change, with Number cleared, to serve as the "before" side
            // of the Transfer audit. The "after" side then shows the new document's number, so the
            // audit reads as empty to, for example, the new invoice number.
            Quotation origin = GenericAssembler.AssemblerToView<Quotation>(quotation);
            origin.Number = string.Empty;
            origin.UserId = userId;

            // Items are loaded once, before branching, and are shared by all three branches.
            var quotationItems = await _miteNiaGestionDalService.Instance.GetQuotationItemsAsync(quotationId: id);

            if (target == ItemsEnum.CustomerInvoice)
            {
                // The assembler copies matching fields from the quotation. The lines below then
                // overwrite the link, date, validation flag and number. The exercise id used for
                // numbering comes from that copy.
                var invoice = GenericAssembler.AssemblerToView<CustomerInvoiceDao>(quotation);
                invoice.QuotationId = id;
                invoice.Date = DateTime.Today;
                invoice.IsValidated = false;
                // The reference is obtained before the transaction scope opens, so it is not part
                // of the rollback below.
                invoice.Number = await GetReference(ItemsEnum.CustomerInvoice, exerciceId: invoice.ExerciceId);

                // TransactionScopeAsyncFlowOption.Enabled lets the ambient transaction follow the
                // awaits. Without it, the scope would not carry across the async continuations.
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    await _miteNiaGestionDalService.Instance.CreateCustomerInvoiceAsync(invoice);

                    var destination = GenericAssembler.AssemblerToView<CustomerInvoice>(invoice);
                    destination.UserId = userId;

                    // The "Add" audit has no previous value because the document is new. It runs
                    // inside the scope, so it shares the transaction's outcome.
                    await AddAudit("Add", null, destination);

                    if (quotationItems != null && quotationItems.Any())
                    {
                        foreach (var item in quotationItems)
                        {
                            var detail = GenericAssembler.AssemblerToView<CustomerInvoiceItemDao>(item);
                            // Each copied item is attached to the new invoice through the header's
                            // Id.
                            detail.InvoiceId = invoice.Id;
                            await _miteNiaGestionDalService.Instance.CreateCustomerInvoiceItemAsync(detail);
                        }
                    }

                    // The transferred flag and a fresh Etag are saved in the same transaction as
                    // the new document. The quotation is therefore only marked when the invoice
                    // and its items also commit.
                    quotation.IsTransferred = true;
                    quotation.Etag = Guid.NewGuid();
                    await _miteNiaGestionDalService.Instance.UpdateQuotationAsync(quotation);

                    // Any exception before this line leaves the scope incomplete, so disposing it
                    // rolls back the header, the items and the quotation update together.
                    scope.Complete();
                }

                var oldValue = GenericAssembler.AssemblerToView<Quotation>(quotation);
                oldValue.Number = invoice.Number;
                oldValue.UserId = userId;

                // The Transfer audit runs after commit, so a failure here leaves the transfer in
                // place.
                await AddAudit("Transfer", origin, oldValue);

                // The second entry is the new document's id as text, alongside the user-facing
                // message.
                return new List<string>
                {
                    $"Le devis N° {quotation.Number} est bien transferé en facture N° {invoice.Number}",
                    $"{invoice.Id}"
                };
            }

            else if(target == ItemsEnum.CustomerOrder)
            {
                // Mirrors the invoice branch with order types. Items link through OrderId, and the
                // quotation update and rollback behave the same way.
                var order = GenericAssembler.AssemblerToView<CustomerOrderDao>(quotation);
                order.QuotationId = id;
                order.Date = DateTime.Today;
                order.IsValidated = false;
                order.Number = await GetReference(ItemsEnum.CustomerOrder, exerciceId: order.ExerciceId);

                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    await _miteNiaGestionDalService.Instance.CreateCustomerOrderAsync(order);

                    var destination = GenericAssembler.AssemblerToView<CustomerOrder>(order);
                    destination.UserId = userId;

                    await AddAudit("Add", null, destination);

                    if (quotationItems != null && quotationItems.Any())
                    {
                        foreach (var item in quotationItems)
                        {
                            var detail = GenericAssembler.AssemblerToView<CustomerOrderItemDao>(item);
                            detail.OrderId = order.Id;
                            await _miteNiaGestionDalService.Instance.CreateCustomerOrderItemAsync(detail);
                        }
                    }

                    quotation.IsTransferred = true;
                    quotation.Etag = Guid.NewGuid();
                    await _miteNiaGestionDalService.Instance.UpdateQuotationAsync(quotation);

                    scope.Complete();
                }

                var oldValue = GenericAssembler.AssemblerToView<Quotation>(quotation);
                oldValue.Number = order.Number;
                oldValue.UserId = userId;

                await AddAudit("Transfer", origin, oldValue);

                return new List<string>
                {
                    $"Le devis N° {quotation.Number} est bien transferé en commande N° {order.Number}",
                    $"{order.Id}"
                };
            }

            else if (target == ItemsEnum.GoodDelivery)
            {
                // Mirrors the invoice branch with delivery types. Items link through DeliveryId,
                // and the same transaction rules apply.
                var delivery = GenericAssembler.AssemblerToView<GoodDeliveryDao>(quotation);
                delivery.QuotationId = id;
                delivery.Date = DateTime.Today;
                delivery.IsValidated = false;
                delivery.Number = await GetReference(ItemsEnum.GoodDelivery, exerciceId: delivery.ExerciceId);

                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    await _miteNiaGestionDalService.Instance.CreateGoodDeliveryAsync(delivery);

                    var destination = GenericAssembler.AssemblerToView<GoodDelivery>(delivery);
                    destination.UserId = userId;

                    await AddAudit("Add", null, destination);

                    if (quotationItems != null && quotationItems.Any())
                    {
                        foreach (var item in quotationItems)
                        {
                            var detail = GenericAssembler.AssemblerToView<GoodDeliveryItemDao>(item);
                            detail.DeliveryId = delivery.Id;
                            await _miteNiaGestionDalService.Instance.CreateGoodDeliveryItemAsync(detail);
                        }
                    }

                    quotation.IsTransferred = true;
                    quotation.Etag = Guid.NewGuid();
                    await _miteNiaGestionDalService.Instance.UpdateQuotationAsync(quotation);

                    scope.Complete();
                }

                var oldValue = GenericAssembler.AssemblerToView<Quotation>(quotation);
                oldValue.Number = delivery.Number;
                oldValue.UserId = userId;

                await AddAudit("Transfer", origin, oldValue);

                return new List<string>
                {
                    $"Le devis N° {quotation.Number} est bien transferé en bon de livraison N° {delivery.Number}",
                    $"{delivery.Id}"
                };
            }

            // Reached only when the target is none of the three handled document types.
            return null;
        }
    }
}
