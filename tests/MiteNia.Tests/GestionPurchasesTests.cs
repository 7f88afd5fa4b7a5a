using System;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using Xunit;
using static MiteNia.Tests.GestionTradeFolder;

namespace MiteNia.Tests
{
    [Collection("Gestion")]
    public class GestionPurchasesTests
    {
        private readonly GestionDatabase _db;

        public GestionPurchasesTests(GestionDatabase db)
        {
            _db = db;
        }

        private static SupplierOrderItem Line(Product p, double quantity, double price)
        {
            return new SupplierOrderItem
            {
                ProductId = p.Id, Quantity = quantity, WithoutTaxUnitPrice = price, UnitPrice = price,
                WithoutTaxAmount = price * quantity, Amount = price * quantity
            };
        }

        [Fact]
        public async Task Supplier_order_to_goods_receipt_to_supplier_invoice()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "buy1");
            var s = f.Service;
            var order = Ok(await s.SaveSupplierOrderAsync(new SupplierOrder
            {
                SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today,
                Items = new() { Line(f.ProductA, 10, 40), Line(f.ProductB, 4, 20) },
                WithoutTaxAmount = 480, TTC = 480
            }));
            Assert.False(string.IsNullOrEmpty(order.Number));
            Assert.Equal(2, (await s.GetSupplierOrderItemsAsync(orderId: order.Id)).List.Count);

            var toReceipt = await s.Transfer(order.Id, ItemsEnum.SupplierOrder, ItemsEnum.GoodReceipt, 1);
            int receiptId = int.Parse(toReceipt.Last());
            Assert.True(Ok(await s.GetSupplierOrdersAsync(order.Id)).IsTransferred);
            var receipt = Ok(await s.GetGoodReceiptsAsync(receiptId));
            Assert.Equal(order.Id, receipt.OrderId);
            Assert.Equal(480, receipt.WithoutTaxAmount);
            Assert.Equal(2, (await s.GetGoodReceiptItemsAsync(receiptId: receiptId)).List.Count);

            // validating the receipt puts 10 of A in stock at 40; the cost of A (buying price 50) becomes 40 over 10 units
            receipt.IsValidated = true;
            Ok(await s.SaveGoodReceiptAsync(receipt));
            var a = await f.ReloadAsync(f.ProductA);
            Assert.Equal(10, a.Stock);
            Assert.Equal(40, a.Cmup);
            Assert.Equal(10, (await s.GetProductWarehousesAsync(productId: a.Id)).List.Single(x => x.WarehouseId == f.Warehouse.Id).Stock);

            var toInvoice = await s.Transfer(receiptId, ItemsEnum.GoodReceipt, ItemsEnum.SupplierInvoice, 1);
            int invoiceId = int.Parse(toInvoice.Last());
            var invoice = Ok(await s.GetSupplierInvoicesAsync(invoiceId));
            Assert.Equal(receiptId, invoice.ReceiptId);
            Assert.Equal(480, invoice.WithoutTaxAmount);
            Assert.Equal(2, (await s.GetSupplierInvoiceItemsAsync(invoiceId: invoiceId)).List.Count);
            Assert.True(Ok(await s.GetGoodReceiptsAsync(receiptId)).IsTransferred);
        }
    }
}
