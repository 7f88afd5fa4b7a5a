/*
 * Turns an existing customer order into either a customer invoice or a goods delivery. It refuses
 * if the order already has an invoice or a delivery. The order's header and items are copied into
 * the new document, and the order is marked transferred, all inside one transaction scope. Audit
 * entries record both the new document and the change to the order.
 */
#region Usings

using MiteNia.Common.Assembler;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Interface;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Transactions;

#endregion Usings

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region Public Methods
        /// <summary>
        /// Returns two strings: a French confirmation message and the new document's Id. Both
        /// duplicate checks and the order load run for any target, but a target other than
        /// CustomerInvoice or GoodDelivery creates nothing and returns null.
        /// </summary>
        public async Task<List<string>> BatchDocuments(int id, ItemsEnum target, int userId)
         {
            // The order id is passed as one of many optional filters. Any invoice returned aborts
            // the transfer, whatever the target, so an order cannot become both an invoice and a
            // delivery.
            var invoiceResult = await _miteNiaGestionDalService.Instance.GetCustomerInvoicesAsync(null, null, null, null, null, null, null, null, null, id, null, null);
            if (invoiceResult != null && invoiceResult.List != null && invoiceResult.List.Any())
            {
                throw new InvalidOperationException($"L'opération n'est pas réussi, cette commande est déjà transferé en facture N° {invoiceResult.List.First().Number}");
            }

            // The same rule applies to deliveries: one found for this id blocks a transfer to
            // either target.
            var deliveryResult = await _miteNiaGestionDalService.Instance.GetGoodDeliverysAsync(null, null, null, null, null, null, null, null, null, null, id);
            if (deliveryResult != null && deliveryResult.List != null && deliveryResult.List.Any())
            {
                throw new InvalidOperationException($"L'operation n'est pas réussi, cette commande est déjà transferé en bon de récéption N° {deliveryResult.List.First().Number}");
            }

            var commandResult = await _miteNiaGestionDalService.Instance.GetCustomerOrdersAsync(id, null, null, null, null, null, null, null, null);
            var order = commandResult?.List?.FirstOrDefault();
            // Items are read before any transaction opens, and the copies made below use these
            // values.
            var orderItems = await _miteNiaGestionDalService.Instance.GetCustomerOrderItemsAsync(null, id);

            // Snapshot of the order before it changes, used as the before-state of the Transfer
            // audit. Number is cleared so the audit shows it going from empty to the new
            // document's number.
            var orderView = GenericAssembler.AssemblerToView<CustomerOrder>(order, null);
            orderView.Number = string.Empty;
            orderView.UserId = userId;

            if (target == ItemsEnum.CustomerInvoice)
            {
                // The invoice starts as a field copy of the order. It is then linked back by
                // OrderId, dated today and left unvalidated.
                var invoice = GenericAssembler.AssemblerToView<CustomerInvoiceDao>(order, null);
                invoice.OrderId = id;
                invoice.Date = DateTime.Today;
                invoice.IsValidated = false;
                // The number comes from the exercice copied off the order and is fetched before
                // the transaction starts.
                invoice.Number = await GetReference(ItemsEnum.CustomerInvoice, exerciceId: invoice.ExerciceId);

                // With async flow enabled, the ambient transaction follows each await, so the
                // invoice, its items and the order update commit together. If Complete is not
                // reached, disposal rolls everything back.
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    await _miteNiaGestionDalService.Instance.CreateCustomerInvoiceAsync(invoice);

                    var invoiceView = GenericAssembler.AssemblerToView<CustomerInvoice>(invoice, null);
                    invoiceView.UserId = userId;

                    // The Add audit has a null before-state and runs inside the scope.
                    await AddAudit("Add", null, invoiceView);

                    if (orderItems != null && orderItems.Any())
                    {
                        foreach (var orderItem in orderItems)
                        {
                            var invoiceItem = GenericAssembler.AssemblerToView<CustomerInvoiceItemDao>(orderItem, null);
                            // Each item is linked through invoice.Id as it stands after the create
                            // call above.
                            invoiceItem.InvoiceId = invoice.Id;

                            await _miteNiaGestionDalService.Instance.CreateCustomerInvoiceItemAsync(invoiceItem);
                        }
                    }

                    order.IsTransferred = true;
                    // A new Etag marks the stored order as a new version.
                    order.Etag = Guid.NewGuid();

                    await _miteNiaGestionDalService.Instance.UpdateCustomerOrderAsync(order);

                    scope.Complete();
                }

                // The Transfer audit runs after the scope is disposed, so it sits outside the
                // committed transaction.
                var orderEditView = GenericAssembler.AssemblerToView<CustomerOrder>(order, null);
                orderEditView.Number = invoice.Number;
                orderEditView.UserId = userId;

                await AddAudit("Transfer", orderView, orderEditView);

                return new List<string>() { $"La commande N° {order.Number} est bien transferée en facture N° {invoice.Number}", $"{invoice.Id}" };
            }
            else if (target == ItemsEnum.GoodDelivery)
            {
                // This mirrors the invoice branch, with goods delivery types and the DeliveryId
                // link.
                var delivery = GenericAssembler.AssemblerToView<GoodDeliveryDao>(order, null);
                delivery.OrderId = id;
                delivery.Date = DateTime.Today;
                delivery.IsValidated = false;
                delivery.Number = await GetReference(ItemsEnum.GoodDelivery, exerciceId: delivery.ExerciceId);

                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    await _miteNiaGestionDalService.Instance.CreateGoodDeliveryAsync(delivery);

                    var deliveryView = GenericAssembler.AssemblerToView<GoodDelivery>(delivery, null);
                    deliveryView.UserId = userId;

                    await AddAudit("Add", null, deliveryView);

                    if (orderItems != null && orderItems.Any())
                    {
                        foreach (var orderItem in orderItems)
                        {
                            var deliveryItem = GenericAssembler.AssemblerToView<GoodDeliveryItemDao>(orderItem, null);
                            deliveryItem.DeliveryId = delivery.Id;

                            await _miteNiaGestionDalService.Instance.CreateGoodDeliveryItemAsync(deliveryItem);
                        }
                    }

                    order.IsTransferred = true;
                    order.Etag = Guid.NewGuid();

                    await _miteNiaGestionDalService.Instance.UpdateCustomerOrderAsync(order);

                    // Without this call, the delivery, its items and the order flag are rolled
                    // back together.
                    scope.Complete();
                }

                var orderEditView = GenericAssembler.AssemblerToView<CustomerOrder>(order, null);
                orderEditView.Number = delivery.Number;
                orderEditView.UserId = userId;

                await AddAudit("Transfer", orderView, orderEditView);

                 return new List<string>() { $"La commande N° {order.Number} est bien transferée en bon de livraison N° {delivery.Number}", $"{delivery.Id}" };
            }

            // Only reached for targets other than the two handled above.
            return null;

        }

        #endregion Public Methods

    }
}
