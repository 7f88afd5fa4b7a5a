/*
 * Runs the purchase side of the commercial-management service end to end on the shared Gestion
 * database. Each test builds its own trade folder under a distinct name, saves documents through
 * the service, then reads them back to check numbers, stock, weighted cost and paid or refunded
 * status. Some tests also drive WPF view models. Before opening a screen, they set the static
 * GestionContext company and exercice and, where needed, the "Purchases.SelectedInvoice" item,
 * since the screens pick these up. Ok unwraps each single-item answer and fails the test on an
 * unsuccessful one.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.ViewModel;
using Xunit;
using static MiteNia.Tests.GestionTradeFolder;
using GestionContext = MiteNia.WPF.Gestion.AppContext;

namespace MiteNia.Tests
{
    /// <summary>
    /// Joining the Gestion collection gives this class the single GestionDatabase fixture, built
    /// once by xUnit. Tests in one collection also run one after another, so their settings on the
    /// static context do not overlap.
    /// </summary>
    [Collection("Gestion")]
    public class GestionPurchasesTests
    {
        private readonly GestionDatabase _db;

        public GestionPurchasesTests(GestionDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// Builds a tax-free order line: the unit price with and without tax are both price, and
        /// both amounts are price * quantity. For example, (A, 10, 40) gives 400 and (B, 4, 20)
        /// gives 80.
        /// </summary>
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
            // The header's 480 is set by hand to the sum of the two lines, 400 + 80.
            var order = Ok(await s.SaveSupplierOrderAsync(new SupplierOrder
            {
                SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today,
                Items = new() { Line(f.ProductA, 10, 40), Line(f.ProductB, 4, 20) },
                WithoutTaxAmount = 480, TTC = 480
            }));
            Assert.False(string.IsNullOrEmpty(order.Number));
            Assert.Equal(2, (await s.GetSupplierOrderItemsAsync(orderId: order.Id)).List.Count);

            // The answer's last string is parsed as the id of the document the transfer created.
            var toReceipt = await s.Transfer(order.Id, ItemsEnum.SupplierOrder, ItemsEnum.GoodReceipt, 1);
            int receiptId = int.Parse(toReceipt.Last());
            // Transferring flags the source order as transferred, and the receipt keeps a link to
            // it through OrderId.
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
            // The product's row for the folder's warehouse holds the same 10 units as the product
            // itself.
            Assert.Equal(10, (await s.GetProductWarehousesAsync(productId: a.Id)).List.Single(x => x.WarehouseId == f.Warehouse.Id).Stock);

            // The second link of the chain works the same way: receipt to invoice, id taken from
            // the last string.
            var toInvoice = await s.Transfer(receiptId, ItemsEnum.GoodReceipt, ItemsEnum.SupplierInvoice, 1);
            int invoiceId = int.Parse(toInvoice.Last());
            var invoice = Ok(await s.GetSupplierInvoicesAsync(invoiceId));
            Assert.Equal(receiptId, invoice.ReceiptId);
            Assert.Equal(480, invoice.WithoutTaxAmount);
            Assert.Equal(2, (await s.GetSupplierInvoiceItemsAsync(invoiceId: invoiceId)).List.Count);
            Assert.True(Ok(await s.GetGoodReceiptsAsync(receiptId)).IsTransferred);

            // the payment screen opened on the invoice the purchases list hands it takes the invoice, so the next screen gets none
            GestionContext.Current.Company = f.Company;
            // The purchases list hands the selected invoice over through the static Items
            // dictionary under this key.
            GestionContext.Items["Purchases.SelectedInvoice"] = invoice;
            var payment = new SupplierPaymentViewModel();
            payment.Initialize(null);
            Assert.Equal(invoiceId, payment.Items.Single().ItemId);
            // Initialize removes the key, so a handed invoice is consumed only once.
            Assert.False(GestionContext.Items.ContainsKey("Purchases.SelectedInvoice"));
        }
    
        [Fact]
        public async Task Purchase_rules_weighted_cost_devalidation_taxes_credit_note_advance_payment_and_resume()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "buy2");
            var s = f.Service;
            // Saves a one-line receipt for product A, reads it back as stored, then saves it again
            // with IsValidated set. The stock assertions here follow that validating save.
            async Task<GoodReceipt> Receive(double quantity, double price)
            {
                var r = Ok(await s.SaveGoodReceiptAsync(new GoodReceipt
                {
                    SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, WithoutTaxAmount = quantity * price,
                    Items = new() { new GoodReceiptItem { ProductId = f.ProductA.Id, Quantity = quantity, WithoutTaxUnitPrice = price, WithoutTaxAmount = quantity * price } }
                }));
                r = Ok(await s.GetGoodReceiptsAsync(r.Id));
                r.IsValidated = true;
                return Ok(await s.SaveGoodReceiptAsync(r));
            }
            await Receive(10, 40);
            var second = await Receive(10, 60);
            var a = await f.ReloadAsync(f.ProductA);
            Assert.Equal(20, a.Stock);
            // Weighted cost over both receipts: (10 × 40 + 10 × 60) / 20 = 1000 / 20 = 50.
            Assert.Equal(50, a.Cmup);

            // devalidating the second receipt takes its 10 out again
            second = Ok(await s.GetGoodReceiptsAsync(second.Id));
            second.IsValidated = false;
            Ok(await s.SaveGoodReceiptAsync(second));
            // 20 − 10 = 10 is left. The next line shows that the receipt's stock movements are
            // deleted rather than offset by an opposite movement.
            Assert.Equal(10, (await f.ReloadAsync(f.ProductA)).Stock);
            Assert.Empty((await s.GetStockMovementsAsync(receiptId: second.Id)).List);

            // a supplier invoice without receipt puts its 5 in when validated and takes them out when devalidated
            var direct = Ok(await s.SaveSupplierInvoiceAsync(new SupplierInvoice
            {
                SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, WithoutTaxAmount = 250,
                Items = new() { new SupplierInvoiceItem { ProductId = f.ProductA.Id, Quantity = 5, WithoutTaxUnitPrice = 50, WithoutTaxAmount = 250 } }
            }));
            // the invoice handed back, lines and all, is saved again as validated
            direct.IsValidated = true;
            // The returned invoice is reassigned, so the devalidating save below works on the
            // stored copy.
            direct = Ok(await s.SaveSupplierInvoiceAsync(direct));
            // 10 + 5 = 15 after validation. Devalidating brings both the product and its single
            // warehouse row back to 10.
            Assert.Equal(15, (await f.ReloadAsync(f.ProductA)).Stock);
            direct.IsValidated = false;
            Ok(await s.SaveSupplierInvoiceAsync(direct));
            Assert.Equal(10, (await f.ReloadAsync(f.ProductA)).Stock);
            Assert.Equal(10, (await s.GetProductWarehousesAsync(productId: f.ProductA.Id)).List.Single().Stock);

            // supplier invoice with another tax, a credit note against it
            var invoice = Ok(await s.SaveSupplierInvoiceAsync(new SupplierInvoice { SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, WithoutTaxAmount = 200, TTC = 240, OtherTaxes = 5 }));
            var tax = Ok(await s.SaveOtherTaxeAsync(new OtherTaxe { Name = "Stamp", Value = 5 }));
            Ok(await s.SaveSupplierInvoiceOtherTaxeAsync(new SupplierInvoiceOtherTaxe { InvoiceId = invoice.Id, TaxeId = tax.Id, Value = 5 }));
            Assert.Equal(5, (await s.GetSupplierInvoiceOtherTaxesAsync(invoiceId: invoice.Id)).List.Single().Value);
            // The header's OtherTaxes is still the 5 it was created with after the tax row is
            // linked.
            Assert.Equal(5, Ok(await s.GetSupplierInvoicesAsync(invoice.Id)).OtherTaxes);
            // A credit note of 30 without tax (36 with tax) is raised against the invoice and gets
            // its own number on save.
            var have = Ok(await s.SaveSupplierHaveAsync(new SupplierHave { SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, InvoiceId = invoice.Id, WithoutTaxAmount = 30, TTC = 36 }));
            Assert.False(string.IsNullOrEmpty(have.Number));
            Assert.Single((await s.GetSupplierHavesAsync(invoiceId: invoice.Id)).List);

            // an advance on the invoice; the payment screen opened on it in the next year takes it with its validated credit note
            var adv = Ok(await s.SaveSupplierAdvanceAsync(new SupplierAdvance { SupplierId = f.Supplier.Id, InvoiceId = invoice.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, Value = 40, PaymentModeId = 1 }));
            Assert.Single((await s.GetSupplierAdvancesAsync(invoiceId: invoice.Id)).List);
            have.IsValidated = true;
            Ok(await s.SaveSupplierHaveAsync(have));
            GestionContext.Current.Company = f.Company;
            // The screen's context moves to a new exercice one year later. The invoice is still
            // offered from the year before, together with its validated credit note.
            GestionContext.Current.Exercice = Ok(await s.SaveCompanyExerciceAsync(new CompanyExercice
            { CompanyId = f.Company.Id, StartDate = f.Exercice.StartDate.AddYears(1), EndDate = f.Exercice.EndDate.AddYears(1) }));
            GestionContext.Items["Purchases.SelectedInvoice"] = Ok(await s.GetSupplierInvoicesAsync(invoice.Id));
            var payment = new SupplierPaymentViewModel { CloseAction = () => { } };
            // The wait ends once Items holds 2 entries, the invoice and the credit note. It fails
            // after a minute.
            await GestionDatabase.LoadScreenAsync(payment, nameof(payment.Items), () => payment.Items.Count == 2);
            payment.PaymentModeId = 1;
            payment.DeadLineDate = DateTime.Today;
            // The save ends on a message box; ScreenSaveAsync absorbs only that missing-assembly
            // failure.
            await GestionDatabase.ScreenSaveAsync(payment.Save);
            var pay = Ok(await s.GetSupplierPaymentsAsync(invoiceId: invoice.Id));
            Assert.False(string.IsNullOrEmpty(pay.Number));
            // the payment marks the invoice paid and the credit note refunded; deleting it takes both back
            Assert.True(Ok(await s.GetSupplierInvoicesAsync(invoice.Id)).Status);
            Assert.True(Ok(await s.GetSupplierHavesAsync(have.Id)).Status);
            // Deleting the payment sets the invoice's and the credit note's Status back to false.
            Ok(await s.DeleteSupplierPaymentAsync(pay.Id));
            Assert.Empty((await s.GetSupplierPaymentsAsync(supplierId: f.Supplier.Id)).List);
            Assert.False(Ok(await s.GetSupplierInvoicesAsync(invoice.Id)).Status);
            Assert.False(Ok(await s.GetSupplierHavesAsync(have.Id)).Status);

            // purchases resume of the year: receipts 400 + 600, the invoices 250 + 200, the credit note 30
            var resume = Ok(await s.GetPurchasesResumeAsync(f.Exercice.Id));
            Assert.Equal(1000, resume.ReceiptWithoutTaxAmount);
            Assert.Equal(450, resume.InvoiceWithoutTaxAmount);
            Assert.Equal(30, resume.HaveWithoutTaxAmount);
        }

        [Fact]
        public async Task A_supplier_payment_declared_unpaid_sets_its_invoice_and_credit_note_back()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "buy6");
            var s = f.Service;
            var invoice = Ok(await s.SaveSupplierInvoiceAsync(new SupplierInvoice { SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, WithoutTaxAmount = 1000, TTC = 1200 }));
            var have = Ok(await s.SaveSupplierHaveAsync(new SupplierHave { SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, InvoiceId = invoice.Id, WithoutTaxAmount = 200, TTC = 240 }));
            // The payment amount is the net of its items: 1200 for the invoice minus 240 for the
            // credit note gives 960.
            var pay = Ok(await s.SaveSupplierPaymentAsync(new SupplierPayment
            {
                SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, Amount = 960, PaymentModeId = 1,
                Items = new()
                {
                    new PaymentItem { ItemTypeId = ItemsEnum.SupplierInvoice, ItemId = invoice.Id, Amount = 1200 },
                    new PaymentItem { ItemTypeId = ItemsEnum.SupplierHave, ItemId = have.Id, Amount = -240 }
                }
            }));
            // Saving the payment straight through the service already marks the credit note
            // refunded.
            Assert.True(Ok(await s.GetSupplierHavesAsync(have.Id)).Status);
            // The rollback goes through the client-side context rather than the service, reports
            // success, and resets both documents' Status.
            Assert.True(await GestionContext.Current.RollbackPaymentAsync(pay.Id, ItemsEnum.SupplierInvoice));
            Assert.False(Ok(await s.GetSupplierInvoicesAsync(invoice.Id)).Status);
            Assert.False(Ok(await s.GetSupplierHavesAsync(have.Id)).Status);
        }

        [Fact]
        public async Task An_advance_covering_a_whole_supplier_invoice_can_be_lowered_on_its_screen()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "buy7");
            var s = f.Service;
            var invoice = Ok(await s.SaveSupplierInvoiceAsync(new SupplierInvoice { SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, WithoutTaxAmount = 100, TTC = 120 }));
            GestionContext.Current.Company = f.Company;
            GestionContext.Current.Exercice = f.Exercice;
            GestionContext.Items["Purchases.SelectedInvoice"] = Ok(await s.GetSupplierInvoicesAsync(invoice.Id));
            var screen = new SupplierAdvanceViewModel { CloseAction = () => { } };
            screen.Initialize(null);
            screen.PaymentModeId = 1;
            // 120 is the invoice's whole TTC. The invoice's AdvancePayment then equals the
            // advance, and one advance exists in the exercice.
            screen.Value = 120;
            await GestionDatabase.ScreenSaveAsync(screen.Save);
            Assert.Equal(120, Ok(await s.GetSupplierInvoicesAsync(invoice.Id)).AdvancePayment);
            Assert.Single((await GestionContext.Current.GetSupplierAdvancesAsync(exerciceId: f.Exercice.Id)).List);

            // reopened from the purchases list and lowered to 50
            var advance = Ok(await s.GetSupplierAdvancesAsync(invoiceId: invoice.Id));
            // Passing the stored advance to the constructor makes the screen edit it rather than
            // create another one.
            screen = new SupplierAdvanceViewModel(advance) { CloseAction = () => { } };
            screen.Initialize(null);
            screen.Value = 50;
            await GestionDatabase.ScreenSaveAsync(screen.Save);
            Assert.Equal(50, Ok(await s.GetSupplierAdvancesAsync(invoiceId: invoice.Id)).Value);
            // The invoice's AdvancePayment becomes 50, not 120 + 50: the edit replaces the
            // advance's value. The Ok call above also proves only one advance exists.
            Assert.Equal(50, Ok(await s.GetSupplierInvoicesAsync(invoice.Id)).AdvancePayment);
        }

        [Fact]
        public async Task A_new_supplier_payment_offers_the_suppliers_validated_unpaid_invoices_and_credit_notes()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "buy4");
            var s = f.Service;
            // Creates a 100/120 invoice, reads it back, then saves it with the given validation
            // and paid flags. The three calls below make a draft, a validated unpaid invoice and a
            // validated paid one.
            async Task<SupplierInvoice> Invoice(bool validated, bool paid)
            {
                var i = Ok(await s.SaveSupplierInvoiceAsync(new SupplierInvoice { SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, WithoutTaxAmount = 100, TTC = 120 }));
                i = Ok(await s.GetSupplierInvoicesAsync(i.Id));
                i.IsValidated = validated;
                i.Status = paid;
                return Ok(await s.SaveSupplierInvoiceAsync(i));
            }
            await Invoice(false, false);
            var unpaid = await Invoice(true, false);
            await Invoice(true, true);
            // The credit note has no InvoiceId, so it is offered on its own merit: it is validated
            // and belongs to the supplier.
            var have = Ok(await s.SaveSupplierHaveAsync(new SupplierHave { SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, WithoutTaxAmount = 10, TTC = 12 }));
            have = Ok(await s.GetSupplierHavesAsync(have.Id));
            have.IsValidated = true;
            Ok(await s.SaveSupplierHaveAsync(have));

            GestionContext.Current.Company = f.Company;
            var payment = new SupplierPaymentViewModel { CloseAction = () => { } };
            payment.Initialize(null);
            // Selecting the supplier starts the load instead of Initialize. The wait ends when the
            // credit note shows up among the items.
            await GestionDatabase.LoadScreenAsync(payment, nameof(payment.Items), () => payment.Items.Any(i => i.Number == have.Number), () => payment.SelectedThird = f.Supplier);
            // The draft and the paid invoice are left out. The unpaid invoice comes before the
            // credit note, and the order is part of the check.
            Assert.Equal(new[] { unpaid.Number, have.Number }, payment.Items.Select(i => i.Number));
        }

        [Fact]
        public async Task The_supplier_invoice_screen_holds_its_invoice_and_the_receipt_it_was_made_from()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "buy5");
            var s = f.Service;
            // A receipt without lines is validated and then transferred, so the invoice opened
            // below has a receipt in its chain.
            var receipt = Ok(await s.SaveGoodReceiptAsync(new GoodReceipt { SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, WithoutTaxAmount = 100 }));
            receipt = Ok(await s.GetGoodReceiptsAsync(receipt.Id));
            receipt.IsValidated = true;
            Ok(await s.SaveGoodReceiptAsync(receipt));
            var invoice = Ok(await s.GetSupplierInvoicesAsync(int.Parse((await s.Transfer(receipt.Id, ItemsEnum.GoodReceipt, ItemsEnum.SupplierInvoice, 1)).Last())));
            GestionContext.Current.Company = f.Company;

            // opened as the purchases list and the document chain open it, on the view model of the stored invoice
            var screen = new SupplierInvoiceViewModel(invoice) { CloseAction = () => { } };
            // The condition is always true, so the wait ends on the first change of WorkflowItems.
            await GestionDatabase.LoadScreenAsync(screen, nameof(screen.WorkflowItems), () => true);
            Assert.Equal(invoice.Number, screen.SupplierInvoice?.Number);
            Assert.Contains(screen.WorkflowItems, w => w.Number == receipt.Number);

            // a rate tax follows the amount of a line added by its bar code when the line changes
            f.ProductA.BarCode = "SCAN-buy5";
            // The bar code is saved on the product so that the screen's lookup by code can find
            // it.
            Ok(await s.SaveProductAsync(f.ProductA));
            var rate = Ok(await s.SaveOtherTaxeAsync(new OtherTaxe { Name = "Rate buy5", TypeId = TaxeTypeEnum.Rate, Value = 10 }));
            screen.TaxeList.Add(new SupplierInvoiceOtherTaxeViewModel { Invoice = screen, Taxe = rate });
            // Setting BarCode starts the lookup. The wait ends once IsWaiting is false and a line
            // has been added.
            await GestionDatabase.LoadScreenAsync(screen, nameof(screen.IsWaiting), () => !screen.IsWaiting && screen.ItemsList.Any(), () => screen.BarCode = "SCAN-buy5");
            var line = screen.ItemsList.Single();
            line.WithoutTaxUnitPrice = 100;
            line.Quantity = 2;
            // After the line changes to 100 × 2, the 10% rate tax equals a tenth of the screen's
            // without-tax amount, checked to 2 decimal places.
            Assert.Equal(screen.WithoutTaxAmount / 10, screen.TaxeList.Single().Value, 2);
        }

        [Fact]
        public async Task A_supplier_credit_note_takes_its_goods_out_of_stock_when_validated_and_back_when_devalidated()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "buy3");
            var s = f.Service;
            // Five units of A enter the folder's warehouse at 40 through a direct movement, which
            // sets the starting stock and cost.
            Ok(await s.SaveStockMovementAsync(new StockMovement
            {
                Date = DateTime.Now, TypeId = MovementTypeEnum.In, ProductId = f.ProductA.Id, Quantity = 5, WithoutTaxUnitPrice = 40,
                OldCmup = 40, Cmup = 40, TargetId = f.Warehouse.Id, ExerciceId = f.Exercice.Id, Reference = "test"
            }));
            var have = Ok(await s.SaveSupplierHaveAsync(new SupplierHave
            {
                SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, WithoutTaxAmount = 120,
                Items = new() { new SupplierHaveItem { ProductId = f.ProductA.Id, Quantity = 2, WithoutTaxUnitPrice = 60, WithoutTaxAmount = 120 } }
            }));
            have = Ok(await s.GetSupplierHavesAsync(have.Id));
            have.IsValidated = true;
            Ok(await s.SaveSupplierHaveAsync(have));
            var a = await f.ReloadAsync(f.ProductA);
            // Validating the credit note takes out 2, so 5 − 2 = 3. Its price of 60 leaves the
            // weighted cost at 40.
            Assert.Equal(3, a.Stock);
            Assert.Equal(40, a.Cmup);
            have.IsValidated = false;
            Ok(await s.SaveSupplierHaveAsync(have));
            // Devalidating puts the 2 units back, returning the stock to 5.
            Assert.Equal(5, (await f.ReloadAsync(f.ProductA)).Stock);
        }
    }
}
