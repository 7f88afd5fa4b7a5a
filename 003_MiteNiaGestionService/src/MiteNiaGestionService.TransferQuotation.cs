/*
 * Turns an existing quotation into a customer invoice, a customer order or a delivery note, chosen
 * by the target value. It first refuses the transfer if any of the three document kinds already
 * references the quotation, then loads the quotation and its lines. Each branch maps the quotation
 * onto a new header, gives it today's date and a number from GetReference, and inside one
 * transaction creates the header, audits its creation, copies every line under the new id and
 * flags the quotation as transferred. A Transfer audit is written afterwards, and the caller
 * receives a message plus the new document's id.
 */
using MiteNia.Gestion.Service.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Transactions;

namespace MiteNia.Gestion.Service
{
    /// <summary>
    /// Service de gestion de fonctionnalité
    /// </summary>
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region Invoccing


        /// <summary>
        /// Methode de transfert d'une demande de prix
        /// </summary>
        /// <param name="id"></param>
        /// <param name="target"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<List<string>> TransferQuotation(int id, Data.Enum.ItemsEnum target, int userId)
        {
            // A quotation may be transferred only once in total: an existing invoice, order or
            // delivery note for it blocks every target, not just the one requested.
            MiteNia.Gestion.Dal.Dao.PaginatedResult<MiteNia.Gestion.Dal.Dao.CustomerInvoiceDao> invoiceResult = await _miteNiaGestionDalService.Instance.GetCustomerInvoicesAsync(null, null, null, null, null, null, null, null, quotationId: id, page: 1, size: 200);
            // Only the first match's number goes into the message. The page size of 200 just
            // bounds the lookup, since one match is enough to refuse.
            if (invoiceResult != null && invoiceResult.List != null && invoiceResult.List.Any())
            {
                throw new InvalidOperationException("L'operation n'est pas réussi, cette demande de prix est déjà transferé en facture N° " + invoiceResult.List.First().Number);
            }

            // Here the quotation id is passed by position as the ninth argument, where the invoice
            // and delivery lookups name it quotationId.
            MiteNia.Gestion.Dal.Dao.PaginatedResult<MiteNia.Gestion.Dal.Dao.CustomerOrderDao> orderResult = await _miteNiaGestionDalService.Instance.GetCustomerOrdersAsync(null, null, null, null, null, null, null, null, id, page: 1, size: 200);
            if (orderResult != null && orderResult.List != null && orderResult.List.Any())
            {
                throw new InvalidOperationException("L'operation n'est pas réussi, cette demande de prix est déjà transferé en commande N° " + orderResult.List.First().Number);
            }

            MiteNia.Gestion.Dal.Dao.PaginatedResult<MiteNia.Gestion.Dal.Dao.GoodDeliveryDao> deliveryResult = await _miteNiaGestionDalService.Instance.GetGoodDeliverysAsync(null, null, null, null, null, null, null, null, null, quotationId: id, page: 1, size: 200);
            if (deliveryResult != null && deliveryResult.List != null && deliveryResult.List.Any())
            {
                throw new InvalidOperationException("L'operation n'est pas réussi, cette demande de prix est déjà transferé en BL N° " + deliveryResult.List.First().Number);
            }

            // The quotation is fetched by id through the paged query. Only the first row is used,
            // and an empty or null result leads to the exception below.
            MiteNia.Gestion.Dal.Dao.PaginatedResult<MiteNia.Gestion.Dal.Dao.QuotationDao> quotationResult2 = await _miteNiaGestionDalService.Instance.GetQuotationsAsync(id, null, null, null, null, null, null, null, page: 1, size: 200);
            MiteNia.Gestion.Dal.Dao.QuotationDao quotationInvoice = quotationResult2?.List?.FirstOrDefault();
            // Lines are fetched before the existence check, so a missing quotation still costs
            // this query. A null or empty result means the new document gets a header and no
            // lines.
            var itemsInvoice = await _miteNiaGestionDalService.Instance.GetQuotationItemsAsync(null, id);

            if (quotationInvoice == null)
            {
                throw new InvalidOperationException("La demande de prix n'existe pas.");
            }
            // Any target other than these three falls through to the final return without writing
            // anything.
            if (target == Data.Enum.ItemsEnum.CustomerInvoice)
            {
                // This is the audit "before" snapshot. Its Number is blanked and the "after"
                // snapshot gets the new document's number, so the Transfer audit shows the number
                // going from empty to the new invoice number. It is taken before IsTransferred and
                // Etag are changed below.
                Data.Quotation quotationInvoiceOld = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<Data.Quotation>(quotationInvoice);
                quotationInvoiceOld.Number = string.Empty;
                quotationInvoiceOld.UserId = userId;

                MiteNia.Gestion.Dal.Dao.CustomerInvoiceDao invoice = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<MiteNia.Gestion.Dal.Dao.CustomerInvoiceDao>(quotationInvoice);
                // Setting QuotationId is what makes the first check at the top reject any later
                // transfer of this quotation.
                invoice.QuotationId = id;
                invoice.Date = DateTime.Today;
                // The invoice starts unvalidated, whatever the quotation's state.
                invoice.IsValidated = false;
                // The number is requested for the invoice's exercice before the transaction scope
                // opens.
                invoice.Number = await GetReference(Data.Enum.ItemsEnum.CustomerInvoice, invoice.ExerciceId, null);
                // TransactionScopeAsyncFlowOption.Enabled lets the ambient transaction follow the
                // awaits below. If any step throws before Complete, disposing the scope rolls back
                // the enlisted writes.
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    // The lines and the returned value read invoice.Id after this call, so they
                    // rely on it filling in the stored id.
                    await _miteNiaGestionDalService.Instance.CreateCustomerInvoiceAsync(invoice);

                    Data.CustomerInvoice customerInvoice = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<Data.CustomerInvoice>(invoice);
                    customerInvoice.UserId = userId;
                    await AddAudit("Add", null, customerInvoice);

                    if (itemsInvoice != null && itemsInvoice.Any())
                    {
                        foreach (var item in itemsInvoice)
                        {
                            // Each quotation line is mapped onto an invoice line and attached to
                            // the new header.
                            var newCustomerInvoiceItem = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<MiteNia.Gestion.Dal.Dao.CustomerInvoiceItemDao>(item);
                            newCustomerInvoiceItem.InvoiceId = invoice.Id;
                            await _miteNiaGestionDalService.Instance.CreateCustomerInvoiceItemAsync(newCustomerInvoiceItem);
                        }
                    }

                    // The quotation is flagged and given a fresh Etag inside the scope, so this is
                    // undone together with the invoice if a later step fails.
                    quotationInvoice.IsTransferred = true;
                    quotationInvoice.Etag = Guid.NewGuid();
                    await _miteNiaGestionDalService.Instance.UpdateQuotationAsync(quotationInvoice);

                    scope.Complete();
                }

                // The Transfer audit is written after the scope has closed, so it is outside the
                // transaction that created the invoice.
                Data.Quotation quotationInvoiceNew = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<Data.Quotation>(quotationInvoice);
                quotationInvoiceNew.Number = invoice.Number;
                quotationInvoiceNew.UserId = userId;

                await AddAudit("Transfer", quotationInvoiceOld, quotationInvoiceNew);

                // The first element is the user message and the second is the new id as text. For
                // example, an invoice stored with Id 15 yields "15".
                return new List<string>() {
                    $"La demande de prix N° {quotationInvoice.Number} est bien transferé en facture N° {invoice.Number}",
                    $"{invoice.Id}"
                };
            }
            else if (target == Data.Enum.ItemsEnum.CustomerOrder)
            {
                Data.Quotation quotationOrderOld = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<Data.Quotation>(quotationInvoice);
                quotationOrderOld.Number = string.Empty;
                quotationOrderOld.UserId = userId;

                MiteNia.Gestion.Dal.Dao.CustomerOrderDao order = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<MiteNia.Gestion.Dal.Dao.CustomerOrderDao>(quotationInvoice);
                // Both flags are set explicitly, whatever the mapping from the quotation filled
                // in, so the new order starts unscheduled and not transferred. The identity card
                // is also copied by hand.
                order.IsProgramed = false;
                order.IsTransferred = false;
                order.CustomerIdentityCard = quotationInvoice.CustomerIdentityCard;
                order.QuotationId = id;
                order.Date = DateTime.Today;
                // The number is requested for the order's exercice before the transaction scope
                // opens.
                order.Number = await GetReference(Data.Enum.ItemsEnum.CustomerOrder, order.ExerciceId, null);
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    // As in the invoice branch, order.Id set by this call feeds the lines' OrderId
                    // and the returned id.
                    await _miteNiaGestionDalService.Instance.CreateCustomerOrderAsync(order);

                    Data.CustomerOrder customerOrder = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<Data.CustomerOrder>(order);
                    customerOrder.UserId = userId;
                    await AddAudit("Add", null, customerOrder);

                    if (itemsInvoice != null && itemsInvoice.Any())
                    {
                        foreach (var item in itemsInvoice)
                        {
                            var newCustomerOrderItem = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<MiteNia.Gestion.Dal.Dao.CustomerOrderItemDao>(item);
                            newCustomerOrderItem.OrderId = order.Id;
                            await _miteNiaGestionDalService.Instance.CreateCustomerOrderItemAsync(newCustomerOrderItem);
                        }
                    }

                    // Flagging the quotation inside the scope ties it to the order's creation:
                    // both commit or neither does.
                    quotationInvoice.IsTransferred = true;
                    quotationInvoice.Etag = Guid.NewGuid();
                    await _miteNiaGestionDalService.Instance.UpdateQuotationAsync(quotationInvoice);

                    scope.Complete();
                }

                Data.Quotation quotationOrderNew = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<Data.Quotation>(quotationInvoice);
                quotationOrderNew.Number = order.Number;
                quotationOrderNew.UserId = userId;
                await AddAudit("Transfer", quotationOrderOld, quotationOrderNew);

                // As for the other targets, the last element is the new order's id, which the
                // screen opens.
                return new List<string>() {
                    $"La demande de prix N° {quotationInvoice.Number} est bien transferé en commande N° {order.Number}",
                    $"{order.Id}",
                };
            }
            else if (target == Data.Enum.ItemsEnum.GoodDelivery)
            {
                Data.Quotation quotationDeliveryOld = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<Data.Quotation>(quotationInvoice);
                quotationDeliveryOld.Number = string.Empty;
                quotationDeliveryOld.UserId = userId;

                // As with invoices, the delivery note starts as a draft, so its validation moves
                // the stock.
                MiteNia.Gestion.Dal.Dao.GoodDeliveryDao delivery = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<MiteNia.Gestion.Dal.Dao.GoodDeliveryDao>(quotationInvoice);
                // This QuotationId is what the delivery-note check at the top finds on a second
                // attempt.
                delivery.QuotationId = id;
                delivery.Date = DateTime.Today;
                delivery.IsValidated = false;
                // The number is requested for the delivery note's exercice before the transaction
                // scope opens.
                delivery.Number = await GetReference(Data.Enum.ItemsEnum.GoodDelivery, delivery.ExerciceId, null);
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    await _miteNiaGestionDalService.Instance.CreateGoodDeliveryAsync(delivery);

                    // This is the audit view of the new note, stamped with the acting user before
                    // the "Add" entry is written.
                    Data.GoodDelivery deliveryy = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<Data.GoodDelivery>(delivery);
                    deliveryy.UserId = userId;
                    await AddAudit("Add", null, deliveryy);

                    if (itemsInvoice != null && itemsInvoice.Any())
                    {
                        foreach (var item in itemsInvoice)
                        {
                            var newGoodDeliveryItem = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<MiteNia.Gestion.Dal.Dao.GoodDeliveryItemDao>(item);
                            // Lines hang off the note through DeliveryId, which relies on the
                            // create call above having set delivery.Id.
                            newGoodDeliveryItem.DeliveryId = delivery.Id;
                            await _miteNiaGestionDalService.Instance.CreateGoodDeliveryItemAsync(newGoodDeliveryItem);
                        }
                    }

                    // This is the same flag and fresh Etag as the other branches, committed only
                    // with the note and its lines.
                    quotationInvoice.IsTransferred = true;
                    quotationInvoice.Etag = Guid.NewGuid();
                    await _miteNiaGestionDalService.Instance.UpdateQuotationAsync(quotationInvoice);

                    scope.Complete();
                }

                Data.Quotation quotationDeliveryNew = MiteNia.Common.Assembler.GenericAssembler.AssemblerToView<Data.Quotation>(quotationInvoice);
                quotationDeliveryNew.Number = delivery.Number;
                quotationDeliveryNew.UserId = userId;
                // As in the other branches, this audit runs after the scope, so a failure here
                // leaves the committed note in place.
                await AddAudit("Transfer", quotationDeliveryOld, quotationDeliveryNew);

                // The second element is the delivery note's id as text, in the same order as the
                // other branches.
                return new List<string>() {
                    $"La demande de prix N° {quotationInvoice.Number} est bien transferé en bon de livraison N° {delivery.Number}",
                    $"{delivery.Id}"
                };
            }
            // This is reached only for a target other than invoice, order or delivery note, so
            // callers must expect null rather than a list.
            return null;
        }
        #endregion
    }
}
