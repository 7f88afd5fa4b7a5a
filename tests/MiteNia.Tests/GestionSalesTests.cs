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
    public class GestionSalesTests
    {
        private readonly GestionDatabase _db;

        public GestionSalesTests(GestionDatabase db)
        {
            _db = db;
        }

        private static QuotationItem Line(Product p, double quantity)
        {
            // amounts as the item view model computes them (no tax rate, no discount)
            return new QuotationItem
            {
                ProductId = p.Id,
                Quantity = quantity,
                WithoutTaxUnitPrice = p.WithoutTaxPrice,
                UnitPrice = p.WithoutTaxPrice,
                WithoutTaxAmount = p.WithoutTaxPrice * quantity,
                Amount = p.WithoutTaxPrice * quantity
            };
        }

        [Fact]
        public async Task Quotation_to_order_to_delivery_to_invoice()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "sales1");
            var s = f.Service;
            // 20 of A in stock, so the delivery can take them out
            var pw = new ProductWarehouse { ProductId = f.ProductA.Id, WarehouseId = f.Warehouse.Id };
            Ok(await s.SaveProductWarehouseAsync(pw));
            Ok(await s.SaveStockMovementAsync(new StockMovement { Date = DateTime.Now, TypeId = MovementTypeEnum.In, ProductId = f.ProductA.Id, Quantity = 20, WithoutTaxUnitPrice = 50, Cmup = 50, ExerciceId = f.Exercice.Id, TargetId = f.Warehouse.Id }));

            var q = new Quotation
            {
                CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today,
                Items = new() { Line(f.ProductA, 2), Line(f.ProductB, 3) },
                WithoutTaxAmount = 350, TTC = 350
            };
            q = Ok(await s.SaveQuotationAsync(q));
            Assert.False(string.IsNullOrEmpty(q.Number));
            Assert.Equal(2, (await s.GetQuotationItemsAsync(quotationId: q.Id)).List.Count);

            var toOrder = await s.Transfer(q.Id, ItemsEnum.Quotation, ItemsEnum.CustomerOrder, 1);
            int orderId = int.Parse(toOrder[1]);
            Assert.True(Ok(await s.GetQuotationsAsync(q.Id)).IsTransferred);
            var order = Ok(await s.GetCustomerOrdersAsync(orderId));
            Assert.Equal(q.Id, order.QuotationId);
            Assert.Equal(350, order.WithoutTaxAmount);
            Assert.Equal(2, (await s.GetCustomerOrderItemsAsync(orderId: orderId)).List.Count);

            var toDelivery = await s.Transfer(orderId, ItemsEnum.CustomerOrder, ItemsEnum.GoodDelivery, 1);
            int deliveryId = int.Parse(toDelivery.Last());
            Assert.True(Ok(await s.GetCustomerOrdersAsync(orderId)).IsTransferred);
            var delivery = Ok(await s.GetGoodDeliverysAsync(deliveryId));
            Assert.Equal(orderId, delivery.OrderId);
            Assert.Equal(2, (await s.GetGoodDeliveryItemsAsync(deliveryId: deliveryId)).List.Count);
            delivery.IsValidated = true;
            Ok(await s.SaveGoodDeliveryAsync(delivery));
            Assert.Equal(18, (await f.ReloadAsync(f.ProductA)).Stock);

            var toInvoice = await s.Transfer(deliveryId, ItemsEnum.GoodDelivery, ItemsEnum.CustomerInvoice, 1);
            int invoiceId = int.Parse(toInvoice.Last());
            var invoice = Ok(await s.GetCustomerInvoicesAsync(invoiceId));
            Assert.Equal(deliveryId, invoice.DeliveryId);
            Assert.Equal(350, invoice.WithoutTaxAmount);
            Assert.Equal(2, (await s.GetCustomerInvoiceItemsAsync(invoiceId: invoiceId)).List.Count);
            Assert.True(Ok(await s.GetGoodDeliverysAsync(deliveryId)).IsTransferred);
            Assert.Equal(18, (await f.ReloadAsync(f.ProductA)).Stock);
        }
    }
}
