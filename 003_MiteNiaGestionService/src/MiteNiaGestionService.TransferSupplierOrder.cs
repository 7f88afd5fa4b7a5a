/*
 * Converts a supplier order into either a supplier invoice or a goods receipt, copying its header
 * and lines. The order is refused if any invoice or receipt already references it. Otherwise the
 * new header is built from the order and numbered, and one ambient transaction writes the header,
 * its lines and the order's transferred flag. An Add audit for the new document runs inside that
 * transaction, and the Transfer audit for the order runs after it completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Transactions;
using MiteNia.Common.Assembler;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Interface;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {

        #region "Transfert facture de vente"


        /// <summary>
        /// Returns a confirmation message and the new document Id as text. Any target other than
        /// SupplierInvoice or GoodReceipt creates nothing and returns null. Example: target
        /// GoodReceipt for an order with three lines writes one receipt header and three receipt
        /// lines.
        /// </summary>
        public async Task<List<string>> TransfertOrderToSuppleirInvoice(int id, int userId, ItemsEnum target)
        {
            List<string> result = null;

            var orderInvoice = await _miteNiaGestionDalService.Instance.GetSupplierInvoicesAsync(orderId: id);

            // An order already transferred to an invoice is rejected, and the message reports the
            // first invoice number found.
            if (orderInvoice != null && orderInvoice.List != null && orderInvoice.List.Any())
            {
                throw new InvalidOperationException("L'operation n'est pas réussi, cette commande est déjà transferée en facture N° " + orderInvoice.List.First().Number);
            }

            var goodRecipt = await _miteNiaGestionDalService.Instance.GetGoodReceiptsAsync(orderId: id);

            // The same guard for goods receipts means an order can be transferred only once across
            // both targets.
            if (goodRecipt != null && goodRecipt.List != null && goodRecipt.List.Any())
            {
                throw new InvalidOperationException("L'operation n'est pas réussi, cette commande est déjà transferée en bon de récéption N° " + goodRecipt.List.First().Number);
            }

            var order = await _miteNiaGestionDalService.Instance.GetSupplierOrdersAsync(id);

            var orderGet = order != null ? order.List.FirstOrDefault() : null;

            var orderItems = await _miteNiaGestionDalService.Instance.GetSupplierOrderItemsAsync(orderId: id);

            // orderNew is a view snapshot taken before the order is modified. With Number cleared
            // and UserId set, it serves as the before state of the Transfer audit.
            var orderNew = GenericAssembler.AssemblerToView<SupplierOrder>(orderGet);

            orderNew.Number = string.Empty;
            orderNew.UserId = userId;

            if (target == ItemsEnum.SupplierInvoice)
            {
                var orderInvoiceNew = GenericAssembler.AssemblerToView<SupplierInvoiceDao>(orderGet);

                orderInvoiceNew.OrderId = id;
                orderInvoiceNew.Date = DateTime.Today;
                orderInvoiceNew.IsValidated = false;
                // The invoice number comes from GetReference for the exercice copied from the
                // order, and is fetched before the transaction opens.
                orderInvoiceNew.Number = await GetReference(ItemsEnum.SupplierInvoice, orderInvoiceNew.ExerciceId);

                // Async flow is enabled so the ambient transaction follows the awaited DAL calls.
                // Without Complete, the creates and the order update are rolled back when the
                // scope is disposed.
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    await _miteNiaGestionDalService.Instance.CreateSupplierInvoiceAsync(orderInvoiceNew);
                    var orderInvoiceNewView = GenericAssembler.AssemblerToView<SupplierInvoice>(orderInvoiceNew);

                    orderInvoiceNewView.UserId = userId;

                    await AddAudit("Add", null, orderInvoiceNewView);

                    if (orderItems != null && orderItems.Any())
                    {
                        foreach (var item in orderItems)
                        {
                            var orderInvoiceItemNew = GenericAssembler.AssemblerToView<SupplierInvoiceItemDao>(item);

                            // Each line is tied to the new header through the Id held by
                            // orderInvoiceNew after CreateSupplierInvoiceAsync returns.
                            orderInvoiceItemNew.InvoiceId = orderInvoiceNew.Id;
                        
                            await _miteNiaGestionDalService.Instance.CreateSupplierInvoiceItemAsync(orderInvoiceItemNew);
                        }
                    }

                    orderGet.IsTransferred = true;
                    // A fresh Etag is assigned alongside the transferred flag before the order is
                    // saved.
                    orderGet.Etag = Guid.NewGuid();
                    await _miteNiaGestionDalService.Instance.UpdateSupplierOrderAsync(orderGet);

                    scope.Complete();
                }
                // The after state of the Transfer audit carries the new invoice number in place of
                // the order number.
                var orderAudit = GenericAssembler.AssemblerToView<SupplierOrder>(orderGet);
                orderAudit.Number = orderInvoiceNew.Number;
                orderAudit.UserId = userId;

                await AddAudit("Transfer", orderNew, orderAudit);
         
                // The second entry is the new invoice Id formatted as text.
                result = new List<string> { "La commande N° " + orderGet.Number + " est bien transferée en facture N° " + orderInvoiceNew.Number, string.Format("{0}", orderInvoiceNew.Id) };
            }
           else if (target == ItemsEnum.GoodReceipt)
            {
                // The goods receipt path follows the invoice path step for step, using receipt DAO
                // types and ReceiptId to link the lines.
                var orderGoodReceiptNew = GenericAssembler.AssemblerToView<GoodReceiptDao>(orderGet);

                orderGoodReceiptNew.OrderId = id;
                orderGoodReceiptNew.Date = DateTime.Today;
                orderGoodReceiptNew.IsValidated = false;
                orderGoodReceiptNew.Number = await GetReference(ItemsEnum.GoodReceipt, orderGoodReceiptNew.ExerciceId);

                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    await _miteNiaGestionDalService.Instance.CreateGoodReceiptAsync(orderGoodReceiptNew);
                    var orderGoodiceptNewView = GenericAssembler.AssemblerToView<GoodReceipt>(orderGoodReceiptNew);

                    orderGoodiceptNewView.UserId = userId;

                    await AddAudit("Add", null, orderGoodiceptNewView);

                    if (orderItems != null && orderItems.Any())
                    {
                        foreach (var item in orderItems)
                        {
                            var orderInvoiceItemNew = GenericAssembler.AssemblerToView<GoodReceiptItemDao>(item);

                            orderInvoiceItemNew.ReceiptId = orderGoodReceiptNew.Id;

                            await _miteNiaGestionDalService.Instance.CreateGoodReceiptItemAsync(orderInvoiceItemNew);
                        }
                    }
                    orderGet.IsTransferred = true;
                    orderGet.Etag = Guid.NewGuid();
                    await _miteNiaGestionDalService.Instance.UpdateSupplierOrderAsync(orderGet);

                    scope.Complete();
                }
                var orderAudit = GenericAssembler.AssemblerToView<SupplierOrder>(orderGet);
                // The receipt number replaces the order number in the audit's after state,
                // mirroring the invoice branch.
                orderAudit.Number = orderGoodReceiptNew.Number;
                orderAudit.UserId = userId;

                await AddAudit("Transfer", orderNew, orderAudit);

                result = new List<string> { "La commande N° " + orderGet.Number + " est bien transferée en bon de réception N° " + orderGoodReceiptNew.Number, string.Format("{0}", orderGoodReceiptNew.Id) };
            }

            return result;
        }


        #endregion
    }
}
