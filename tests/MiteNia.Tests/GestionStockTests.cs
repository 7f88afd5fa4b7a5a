/*
 * Exercises the commercial-management stock through its service and a few of its screens against
 * the shared Gestion database. Each test builds its own folder under a distinct name. It then
 * saves families, products, movements and sales or purchase documents, and reloads them to check
 * stock per product and per warehouse, weighted average cost (Cmup), paging, numbering and
 * recalculation. Movement builds the stock movements, with the caller supplying the stock and cost
 * before each one. Screen tests first set GestionContext by hand and load the view model through
 * GestionDatabase before acting on it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Inputs;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.ViewModel;
using Xunit;
using static MiteNia.Tests.GestionTradeFolder;
using GestionContext = MiteNia.WPF.Gestion.AppContext;

namespace MiteNia.Tests
{
    /// <summary>
    /// The "Gestion" collection keeps these tests from running in parallel with the other classes
    /// of that collection, such as the stock-check tests. That matters because they share
    /// GestionContext.Current and the static _minute. xUnit injects the GestionDatabase given to
    /// the constructor.
    /// </summary>
    [Collection("Gestion")]
    public class GestionStockTests
    {
        private readonly GestionDatabase _db;

        public GestionStockTests(GestionDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// Advances by one for every Movement built, so movements made in sequence carry strictly
        /// later times and replay in that order. Being static, it is never reset, and times drift
        /// further ahead as the run goes on. Tests that set Date to DateTime.Today after building
        /// override it.
        /// </summary>
        private static int _minute;

        /// <summary>
        /// oldQuantity and oldCmup are the product's stock and cost before this movement, as the
        /// caller states them; nothing is read back from the database. Example: In 10 at 60 after
        /// 10 at 40 gives (40 x 10 + 60 x 10) / 20 = 50. An In on empty stock gets its own price,
        /// and an Out keeps oldCmup.
        /// </summary>
        private static StockMovement Movement(GestionTradeFolder f, Product p, MovementTypeEnum type, double quantity, double price, double oldQuantity, double oldCmup)
        {
            var m = new StockMovement
            {
                Date = DateTime.Now.AddMinutes(_minute++),
                TypeId = type,
                ProductId = p.Id,
                Quantity = quantity,
                OldQuantity = oldQuantity,
                OldCmup = oldCmup,
                WithoutTaxUnitPrice = price,
                ExerciceId = f.Exercice.Id,
                Reference = "test"
            };
            // as StockMovementViewModel computes it
            m.Cmup = type == MovementTypeEnum.In ? (oldCmup * oldQuantity + price * quantity) / (oldQuantity + quantity) : oldCmup;
            // An entry goes into the folder's warehouse as target and an exit leaves it as source,
            // with the other side unset. A test may still override this afterwards, as the
            // second-warehouse test does with TargetId.
            if (type == MovementTypeEnum.In) m.TargetId = f.Warehouse.Id; else m.SourceId = f.Warehouse.Id;
            return m;
        }

        [Fact]
        public async Task Products_with_family_unit_prices_suppliers_warehouses_then_stock_movements()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "stock1");
            var s = f.Service;
            // A two-level family tree: the child's ParentId must come back as the root's id from
            // the company's family list.
            var root = Ok(await s.SaveProductFamilyAsync(new ProductFamily { Name = "Tools", CompanyId = f.Company.Id }));
            var child = Ok(await s.SaveProductFamilyAsync(new ProductFamily { Name = "Hammers", ParentId = root.Id, CompanyId = f.Company.Id }));
            var families = (await s.GetProductsFamiliesAsync(f.Company.Id)).List;
            Assert.Equal(root.Id, families.Single(x => x.Id == child.Id).ParentId);
            // the families screen offers the top family as a parent, and a cleared parent pick is taken without error
            GestionContext.Current.Company = f.Company;
            var screen = new ProductFamilyListViewModel();
            await GestionDatabase.LoadScreenAsync(screen, nameof(screen.SelectedFamily), () => screen.ParentList != null);
            // Picks the root and then clears the pick; the test only requires that neither setter
            // throws on the loaded screen.
            screen.SelectedParent = screen.ParentList.Single(x => x.Id == root.Id);
            screen.SelectedParent = null;

            var unit = Ok(await s.SaveUnitAsync(new Unit { Name = "Piece", Alias = "pc" }));
            var p = await f.NewProductAsync("Hammer", 80, child.Id);
            p.UnitId = unit.Id;
            p.Suppliers = new() { new ProductSupplier { SupplierId = f.Supplier.Id, SupplierReference = "H-1", BuyingPrice = 38 } };
            p.ProductWarehouses = new() { new ProductWarehouse { WarehouseId = f.Warehouse.Id, ArticleLocation = "A1" } };
            var retailers = Ok(await s.SaveThirdPartyFamilyAsync(new ThirdPartyFamily { Name = "Retailers", TypeId = ThirdPartyFamilyTypeEnum.CUSTOMER }));
            // The customer is moved into the Retailers family so that the family-bound quantity
            // prices set below apply to it.
            f.Customer.FamilyId = retailers.Id;
            Ok(await s.SaveCustomerAsync(f.Customer));
            p.Prices = new() { new ProductPrice { Quantity = 10, Price = 75, ThirdPartyId = retailers.Id } };
            Ok(await s.SaveProductAsync(p));
            // A second price, for 50 units, is saved on its own after the product; the product
            // must then hold both, 70 and 75.
            Ok(await s.SetPriceAsync(new ProductPrice { ProductId = p.Id, Quantity = 50, Price = 70, ThirdPartyId = retailers.Id }));

            var saved = await f.ReloadAsync(p);
            Assert.Equal(unit.Id, saved.UnitId);
            Assert.Equal(child.Id, saved.FamilyId);
            Assert.False(string.IsNullOrEmpty(saved.InternalReference));
            Assert.Equal(new[] { 70.0, 75.0 }, (await s.GetProductPricesAsync(productId: p.Id)).List.Select(x => x.Price).OrderBy(x => x));
            Assert.Equal("H-1", (await s.GetProductSuppliersAsync(productId: p.Id)).List.Single().SupplierReference);
            Assert.Equal(f.Warehouse.Id, (await s.GetProductWarehousesAsync(productId: p.Id)).List.Single().WarehouseId);
            // the program prices a line of 10 from the product's own offer and its supplier's price
            GestionContext.Current.Company = f.Company;
            // The expected 75 is the 10-unit offer, not the 50-unit one at 70.
            Assert.Equal(75, await saved.GetCustomerPrice(f.Customer.Id, 10));
            Assert.Equal(38, await saved.GetSupplierPrice(f.Supplier.Id));

            // entry of 10 at 40, then exit of 4
            Ok(await s.SaveStockMovementAsync(Movement(f, saved, MovementTypeEnum.In, 10, 40, 0, 40)));
            Ok(await s.SaveStockMovementAsync(Movement(f, saved, MovementTypeEnum.Out, 4, 0, 10, 40)));
            // 10 in less 4 out leaves 6, both on the product and on its only warehouse line.
            Assert.Equal(6, (await f.ReloadAsync(p)).Stock);
            Assert.Equal(6, (await s.GetProductWarehousesAsync(productId: p.Id)).List.Single().Stock);
            var movements = (await s.GetStockMovementsAsync(productId: p.Id)).List;
            Assert.Equal(2, movements.Count);
            Assert.All(movements, m => Assert.False(string.IsNullOrEmpty(m.Number)));

            // the stock screen opens a movement on the product: it starts from the product's stock and cost
            GestionContext.Current.User = new User { IsAdmin = true };
            GestionContext.Current.Exercice = f.Exercice;
            GestionContext.Items["StockManage_SelectedProduct"] = await f.ReloadAsync(p);
            var movement = new StockMovementViewModel();
            await GestionDatabase.LoadScreenAsync(movement, string.Empty, () => true);
            Assert.Equal((6.0, 40.0), (movement.OldQuantity, movement.OldCmup));
            // a stored entry opens read-only, its price too
            GestionContext.Items["SelectedStockMovment"] = movements.Single(m => m.TypeId == MovementTypeEnum.In);
            var stored = new StockMovementViewModel();
            // The stored entry is loaded until its screen reports editing disabled, and then its
            // price must be disabled too.
            await GestionDatabase.LoadScreenAsync(stored, string.Empty, () => !stored.EnableEdit);
            Assert.False(stored.IsPriceEnabled);

            // the product sheet loads the product's own offers; an edited price can be saved, and the offers stay
            var sheet = new ProductViewModel(await f.ReloadAsync(p));
            await GestionDatabase.LoadScreenAsync(sheet, nameof(sheet.IsWaiting), () => !sheet.IsWaiting);
            sheet.Product.WithoutTaxPrice = 90;
            Assert.True(sheet.SaveCommand.CanExecute(null));
            await GestionDatabase.ScreenSaveAsync(sheet.Save);
            Assert.Equal(90, (await f.ReloadAsync(p)).WithoutTaxPrice);
            Assert.Equal(new[] { 70.0, 75.0 }, (await s.GetProductPricesAsync(productId: p.Id)).List.Select(x => x.Price).OrderBy(x => x));
        }
    
        [Fact]
        public async Task Product_search_pages_navigates_and_deletes()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "stock2");
            var s = f.Service;
            var c = await f.NewProductAsync("C stock2", 10);
            // With two per page, page 2 of the three matches holds only the last one, C stock2,
            // while the total still counts three.
            var page = await s.GetProductsAsync(new ProductSearchCriteria { CompanyId = f.Company.Id, Keyword = "stock2", Page = 2, Size = 2 });
            Assert.Equal(3, page.Pagination.Total);
            Assert.Equal("C stock2", Assert.Single(page.List).Designation);

            // Navigation from B must give A as previous and the new C as next.
            var nav = Ok(await s.GetProductNavigation(f.ProductB.Id));
            Assert.Equal(f.ProductA.Id, nav.Previous);
            Assert.Equal(c.Id, nav.Next);

            Ok(await s.DeleteProductAsync(c.Id));
            // After the delete, a search by its id returns nothing.
            Assert.Empty((await s.GetProductsAsync(new ProductSearchCriteria { Id = c.Id })).List);
        }

        [Fact]
        public async Task Stock_rules_exit_beyond_stock_filters_weighted_cost_and_recalculation()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "stock3");
            var s = f.Service;
            var p = f.ProductA;
            // Costs as built: 10 at 40 gives 40, then 10 more at 60 on 10 at 40 gives 50. The exit
            // of 5 from 20 keeps 50, leaving 15 in stock.
            Ok(await s.SaveStockMovementAsync(Movement(f, p, MovementTypeEnum.In, 10, 40, 0, 40)));
            Ok(await s.SaveStockMovementAsync(Movement(f, p, MovementTypeEnum.In, 10, 60, 10, 40)));
            Ok(await s.SaveStockMovementAsync(Movement(f, p, MovementTypeEnum.Out, 5, 0, 20, 50)));

            // an exit beyond the stock is refused and leaves no trace
            var refused = await s.SaveStockMovementAsync(Movement(f, p, MovementTypeEnum.Out, 50, 0, 15, 50));
            Assert.False(refused.IsOperationSuccess);
            Assert.Equal("Invalid_Stock_State", refused.ErrorMessage);
            Assert.Equal(15, (await f.ReloadAsync(p)).Stock);
            Assert.Equal(3, (await s.GetStockMovementsAsync(productId: p.Id)).List.Count);

            // filters
            Assert.Equal(2, (await s.GetStockMovementsAsync(productId: p.Id, typeId: (int)MovementTypeEnum.In)).List.Count);
            Assert.Equal(3, (await s.GetStockMovementsAsync(productId: p.Id, warehouseId: f.Warehouse.Id, exerciceId: f.Exercice.Id)).List.Count);
            // Every movement is dated now or later, so a window ending five days ago holds none.
            Assert.Empty((await s.GetStockMovementsAsync(productId: p.Id, from: DateTime.Today.AddDays(-10), to: DateTime.Today.AddDays(-5))).List);
            // Page 2 of size 2 over three movements holds the third one only.
            var paged = await s.GetStockMovementsAsync(productId: p.Id, page: 2, size: 2);
            Assert.Single(paged.List);
            Assert.Equal(3, paged.Pagination.Total);

            // weighted average cost: 10 at 40 and 10 at 60 give 50
            await s.UpdateProductMovement(await f.ReloadAsync(p), f.Exercice.Id, 1);
            Assert.Equal(50, (await f.ReloadAsync(p)).Cmup);
        }

        [Fact]
        public async Task Recalculation_gives_each_warehouse_its_own_stock_and_the_product_its_average_cost()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "stock4");
            var s = f.Service;
            var p = f.ProductA;
            var second = Ok(await s.SaveWarehouseAsync(new Warehouse { Name = "Second stock4", CompanyId = f.Company.Id }));
            // manual movements carry the day only: those of one day replay in the order they were made
            var first = Movement(f, p, MovementTypeEnum.In, 10, 150, 0, 150);
            var toSecond = Movement(f, p, MovementTypeEnum.In, 10, 250, 0, 250); // recorded at a cost of 250
            toSecond.TargetId = second.Id;
            // The exit states 20 in stock at 250 before it, yet the recalculated cost must come
            // out at 200. An exit does not change cost in Movement.
            var exit = Movement(f, p, MovementTypeEnum.Out, 5, 0, 20, 250);
            foreach (var m in new[] { first, toSecond, exit })
            {
                m.Date = DateTime.Today;
                Ok(await s.SaveStockMovementAsync(m));
            }
            var pw = (await s.GetProductWarehousesAsync(productId: p.Id)).List.Single(w => w.WarehouseId == f.Warehouse.Id);
            // 99 matches no movement, so the expected 5 (10 in less 5 out) can only come from the
            // recalculation. The location set in the same save must be kept.
            pw.Stock = 99;
            pw.ArticleLocation = "A-12";
            Ok(await s.SaveProductWarehouseAsync(pw));

            Ok(await s.RecalculateCmupAsync(new ProductSearchCriteria { CompanyId = f.Company.Id }));
            var stocks = (await s.GetProductWarehousesAsync(productId: p.Id)).List;
            Assert.Equal(5, stocks.Single(w => w.WarehouseId == f.Warehouse.Id).Stock);
            Assert.Equal("A-12", stocks.Single(w => w.WarehouseId == f.Warehouse.Id).ArticleLocation); // kept
            Assert.Equal(10, stocks.Single(w => w.WarehouseId == second.Id).Stock);
            Assert.Equal(200, (await f.ReloadAsync(p)).Cmup); // (10 x 150 + 10 x 250) / 20
        }

        [Fact]
        public async Task Recalculation_replays_all_the_years_movements_those_of_one_day_in_the_order_they_were_made()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "stock5");
            var s = f.Service;
            var p = f.ProductA;
            // 200 in at 100 and, the same day, a delivery that takes them out one a line (its movements carry the
            // time, manual ones the day only), then a manual entry of 10 at 200: 202 movements, cost 200
            var initial = Movement(f, p, MovementTypeEnum.In, 200, 100, 0, 100);
            initial.Date = DateTime.Today;
            Ok(await s.SaveStockMovementAsync(initial));
            var d = Ok(await s.SaveGoodDeliveryAsync(new GoodDelivery
            {
                CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today,
                Items = Enumerable.Range(0, 200).Select(_ => new GoodDeliveryItem { ProductId = p.Id, Quantity = 1, WithoutTaxUnitPrice = 150, WithoutTaxAmount = 150, Amount = 150 }).ToList()
            }));
            // Validating the reloaded delivery is what takes the 200 units out, as the last test
            // here also checks for a delivery. The entry below therefore starts from an empty
            // stock.
            d = Ok(await s.GetGoodDeliverysAsync(d.Id));
            d.IsValidated = true;
            Ok(await s.SaveGoodDeliveryAsync(d));
            // Zero stock before it, so its cost is its own price: (100 x 0 + 200 x 10) / 10 = 200.
            var entry = Movement(f, p, MovementTypeEnum.In, 10, 200, 0, 100);
            entry.Date = DateTime.Today;
            Ok(await s.SaveStockMovementAsync(entry));
            Assert.Equal(200, (await f.ReloadAsync(p)).Cmup);

            // The recalculation must replay the 200 exits before the entry. If the entry came
            // first, it would land on 200 at 100 and give (200 x 100 + 10 x 200) / 210 ≈ 104.76
            // instead of 200.
            Ok(await s.RecalculateCmupAsync(new ProductSearchCriteria { CompanyId = f.Company.Id }));
            Assert.Equal(200, (await f.ReloadAsync(p)).Cmup);
        }

        [Fact]
        public async Task Unvalidating_a_supplier_invoice_leaves_the_exit_of_the_customer_invoice_with_the_same_id()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "stock6");
            var s = f.Service;
            var p = f.ProductA;
            Ok(await s.SaveStockMovementAsync(Movement(f, p, MovementTypeEnum.In, 100, 50, 0, 50)));
            // customer and supplier invoices number apart: both are brought to the same id
            async Task<int> Sale(double quantity) => Ok(await s.SaveCustomerInvoiceAsync(new CustomerInvoice { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, Items = new() { new CustomerInvoiceItem { ProductId = p.Id, Quantity = quantity, WithoutTaxUnitPrice = 100, WithoutTaxAmount = 100 * quantity } } })).Id;
            async Task<int> Purchase(double quantity) => Ok(await s.SaveSupplierInvoiceAsync(new SupplierInvoice { SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, Items = new() { new SupplierInvoiceItem { ProductId = p.Id, Quantity = quantity, WithoutTaxUnitPrice = 50, WithoutTaxAmount = 50 * quantity } } })).Id;
            // Zero-quantity invoices advance whichever numbering is behind until both stand at the
            // same id. The next sale and purchase are then expected to share their id, as the
            // assertion below checks.
            int c = await Sale(0), v = await Purchase(0);
            while (c < v) c = await Sale(0);
            while (v < c) v = await Purchase(0);
            var sale = Ok(await s.GetCustomerInvoicesAsync(await Sale(10)));
            var purchase = Ok(await s.GetSupplierInvoicesAsync(await Purchase(5)));
            Assert.Equal(sale.Id, purchase.Id);
            sale.IsValidated = true;
            Ok(await s.SaveCustomerInvoiceAsync(sale));
            purchase.IsValidated = true;
            purchase = Ok(await s.SaveSupplierInvoiceAsync(purchase));
            // 100 in, 10 out by the sale and 5 in by the purchase give 95.
            Assert.Equal(95, (await f.ReloadAsync(p)).Stock);
            purchase.IsValidated = false;
            // Unvalidating the purchase must remove only its own 5 in, giving 90. The sale's exit,
            // which carries the same document id, must stay.
            Ok(await s.SaveSupplierInvoiceAsync(purchase));
            Assert.Equal(90, (await f.ReloadAsync(p)).Stock);
        }

        [Fact]
        public async Task A_validated_quotation_transferred_to_a_delivery_gives_a_draft_whose_validation_takes_the_goods_out()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "stock7");
            var s = f.Service;
            Ok(await s.SaveStockMovementAsync(Movement(f, f.ProductA, MovementTypeEnum.In, 100, 50, 0, 50)));
            var q = Ok(await s.SaveQuotationAsync(new Quotation
            {
                CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, IsValidated = true,
                Items = new() { new QuotationItem { ProductId = f.ProductA.Id, Quantity = 4, WithoutTaxUnitPrice = 100, WithoutTaxAmount = 400 } }
            }));
            // Transfer returns strings, the last of which is parsed as the new delivery's id; the
            // delivery it makes is still a draft.
            var delivery = Ok(await s.GetGoodDeliverysAsync(int.Parse((await s.Transfer(q.Id, ItemsEnum.Quotation, ItemsEnum.GoodDelivery, 1)).Last())));
            Assert.False(delivery.IsValidated);
            // Transferring the same quotation to a delivery a second time must throw.
            await Assert.ThrowsAsync<InvalidOperationException>(() => s.Transfer(q.Id, ItemsEnum.Quotation, ItemsEnum.GoodDelivery, 1));
            delivery.IsValidated = true;
            Ok(await s.SaveGoodDeliveryAsync(delivery));
            // Only the validation moves stock: 100 less the quoted 4 leaves 96.
            Assert.Equal(96, (await f.ReloadAsync(f.ProductA)).Stock);
        }
    }
}
