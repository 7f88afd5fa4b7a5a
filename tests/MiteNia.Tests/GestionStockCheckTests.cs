using System;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Exception;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.ViewModel;
using Xunit;
using static MiteNia.Tests.GestionTradeFolder;
using GestionContext = MiteNia.WPF.Gestion.AppContext;

namespace MiteNia.Tests
{
    /// <summary>
    /// The commercial-management program's stock check, as the customer order screen runs it before a transfer.
    /// </summary>
    [Collection("Gestion")]
    public class GestionStockCheckTests
    {
        private readonly GestionDatabase _db;

        public GestionStockCheckTests(GestionDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// A folder with 10 of A in stock, its context set as FolderListViewModel.Open and the login set it
        /// (the service is the in-process one).
        /// </summary>
        private async Task<GestionTradeFolder> TenOfAInStockAsync(string name)
        {
            var f = await GestionTradeFolder.CreateAsync(_db, name);
            Ok(await f.Service.SaveProductWarehouseAsync(new ProductWarehouse { ProductId = f.ProductA.Id, WarehouseId = f.Warehouse.Id }));
            Ok(await f.Service.SaveStockMovementAsync(new StockMovement { Date = DateTime.Now, TypeId = MovementTypeEnum.In, ProductId = f.ProductA.Id, Quantity = 10, WithoutTaxUnitPrice = 50, Cmup = 50, ExerciceId = f.Exercice.Id, TargetId = f.Warehouse.Id }));
            var ctx = GestionContext.Current;
            ctx.Company = f.Company;
            ctx.Exercice = f.Exercice;
            ctx.User = new User { IsAdmin = true };
            return f;
        }

        [Fact]
        public async Task An_order_line_beyond_the_stock_raises_the_stock_exception()
        {
            var f = await TenOfAInStockAsync("stockcheck");
            var s = f.Service;

            // An order saved with one line of A, loaded as the sales list loads it (lines and products not loaded):
            // CheckStock fetches the lines, then each line's product, as Transfer calls it.
            async Task<CustomerOrderViewModel> OrderOf(double quantity)
            {
                var order = Ok(await s.SaveCustomerOrderAsync(new CustomerOrder
                {
                    CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today,
                    Items = new() { new CustomerOrderItem { ProductId = f.ProductA.Id, Quantity = quantity, WithoutTaxUnitPrice = 100, UnitPrice = 100, WithoutTaxAmount = 100 * quantity, Amount = 100 * quantity } }
                }));
                return new CustomerOrderViewModel(Ok(await s.GetCustomerOrdersAsync(order.Id)));
            }

            await (await OrderOf(10)).CheckStock();
            var ex = await Assert.ThrowsAsync<MiteNiaStockNotEnoughException>(async () => await (await OrderOf(11)).CheckStock());
            Assert.Contains(f.ProductA.Designation, ex.Message);
        }

        [Fact]
        public async Task A_delivery_line_beyond_the_stock_raises_the_stock_exception()
        {
            var f = await TenOfAInStockAsync("deliverycheck");
            var s = f.Service;

            // A delivery loaded as the sales list loads it (no lines): CheckStock fetches the delivery's own lines.
            async Task<GoodDeliveryViewModel> DeliveryOf(params double[] quantities)
            {
                var delivery = Ok(await s.SaveGoodDeliveryAsync(new GoodDelivery
                {
                    CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today,
                    Items = quantities.Select(q => new GoodDeliveryItem { ProductId = f.ProductA.Id, Quantity = q, WithoutTaxUnitPrice = 100, UnitPrice = 100, WithoutTaxAmount = 100 * q, Amount = 100 * q }).ToList()
                }));
                return new GoodDeliveryViewModel(Ok(await s.GetGoodDeliverysAsync(delivery.Id)));
            }

            await (await DeliveryOf(4, 6)).CheckStock();
            var ex = await Assert.ThrowsAsync<MiteNiaStockNotEnoughException>(async () => await (await DeliveryOf(11)).CheckStock());
            Assert.Contains(f.ProductA.Designation, ex.Message);
        }
    }
}
