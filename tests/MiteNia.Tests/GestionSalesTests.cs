/*
 * Drives the sales side of the service end to end, either through the service or through the WPF
 * view models, which read the company and open year from GestionContext.Current. Each test builds
 * its own folder of company, exercise, customer, supplier, two products and a warehouse with
 * GestionTradeFolder.CreateAsync, then saves and reads documents. Documents move from quotation to
 * order, delivery and invoice through Transfer, and each new id is parsed from the last entry of
 * the list it returns. Stock is checked on a freshly reloaded product after each save, because the
 * service changes stock through movements it records itself.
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
    /// xUnit runs every test class in the "Gestion" collection one after another and hands each the
    /// same GestionDatabase fixture through the constructor.
    /// </summary>
    [Collection("Gestion")]
    public class GestionSalesTests
    {
        /// <summary>
        /// The fixture shared by the collection; each test passes it to
        /// GestionTradeFolder.CreateAsync and uses no other state of this class.
        /// </summary>
        private readonly GestionDatabase _db;

        public GestionSalesTests(GestionDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// Builds one quotation line at the product's without-tax price, with the same figure in
        /// both unit prices and both amounts; a price of 100 and a quantity of 2 give 200 for
        /// WithoutTaxAmount and for Amount.
        /// </summary>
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

        /// <summary>
        /// Follows one sale through all four documents and checks that each transfer links the new
        /// document to its source, flags the source as transferred, copies both lines and moves
        /// stock only when the delivery is validated.
        /// </summary>
        [Fact]
        public async Task Quotation_to_order_to_delivery_to_invoice()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "sales1");
            var s = f.Service;
            // 20 of A in stock, so the delivery can take them out
            var pw = new ProductWarehouse { ProductId = f.ProductA.Id, WarehouseId = f.Warehouse.Id };
            Ok(await s.SaveProductWarehouseAsync(pw));
            Ok(await s.SaveStockMovementAsync(new StockMovement { Date = DateTime.Now, TypeId = MovementTypeEnum.In, ProductId = f.ProductA.Id, Quantity = 20, WithoutTaxUnitPrice = 50, Cmup = 50, ExerciceId = f.Exercice.Id, TargetId = f.Warehouse.Id }));

            // The header totals of 350 are set here by the test, not summed from the lines; the
            // order and invoice later carry the same 350.
            var q = new Quotation
            {
                CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today,
                Items = new() { Line(f.ProductA, 2), Line(f.ProductB, 3) },
                WithoutTaxAmount = 350, TTC = 350
            };
            // Saving gives the quotation its number, and the quotation's two lines are stored with
            // it.
            q = Ok(await s.SaveQuotationAsync(q));
            Assert.False(string.IsNullOrEmpty(q.Number));
            Assert.Equal(2, (await s.GetQuotationItemsAsync(quotationId: q.Id)).List.Count);

            // Transfer returns a list of strings; the last one is the new order's id, which the
            // screen would open next.
            var toOrder = await s.Transfer(q.Id, ItemsEnum.Quotation, ItemsEnum.CustomerOrder, 1);
            int orderId = int.Parse(toOrder.Last()); // the entry the quotation screen opens
            Assert.True(Ok(await s.GetQuotationsAsync(q.Id)).IsTransferred);
            var order = Ok(await s.GetCustomerOrdersAsync(orderId));
            Assert.Equal(q.Id, order.QuotationId);
            // The order takes over the quotation's 350 without tax.
            Assert.Equal(350, order.WithoutTaxAmount);
            Assert.Equal(2, (await s.GetCustomerOrderItemsAsync(orderId: orderId)).List.Count);

            // The order is sent on to a delivery the same way; the delivery points back at it
            // through OrderId.
            var toDelivery = await s.Transfer(orderId, ItemsEnum.CustomerOrder, ItemsEnum.GoodDelivery, 1);
            int deliveryId = int.Parse(toDelivery.Last());
            Assert.True(Ok(await s.GetCustomerOrdersAsync(orderId)).IsTransferred);
            var delivery = Ok(await s.GetGoodDeliverysAsync(deliveryId));
            Assert.Equal(orderId, delivery.OrderId);
            Assert.Equal(2, (await s.GetGoodDeliveryItemsAsync(deliveryId: deliveryId)).List.Count);
            // B has no stock yet: the validation is refused as a whole, and A keeps its 20
            delivery.IsValidated = true;
            // The delivery holds 2 of A and 3 of B while only A has stock, so saving it validated
            // is refused with this error and none of its lines leaves stock.
            Assert.Equal("Invalid_Stock_State", (await s.SaveGoodDeliveryAsync(delivery)).ErrorMessage);
            Assert.Equal(20, (await f.ReloadAsync(f.ProductA)).Stock);
            // B is now linked and given exactly the 3 the delivery needs.
            Ok(await s.SaveProductWarehouseAsync(new ProductWarehouse { ProductId = f.ProductB.Id, WarehouseId = f.Warehouse.Id }));
            Ok(await s.SaveStockMovementAsync(new StockMovement { Date = DateTime.Now, TypeId = MovementTypeEnum.In, ProductId = f.ProductB.Id, Quantity = 3, WithoutTaxUnitPrice = 25, Cmup = 25, ExerciceId = f.Exercice.Id, TargetId = f.Warehouse.Id }));
            // The delivery is fetched again from the service and then validated, rather than
            // reusing the object whose save was refused.
            delivery = Ok(await s.GetGoodDeliverysAsync(deliveryId));
            delivery.IsValidated = true;
            Ok(await s.SaveGoodDeliveryAsync(delivery));
            // Validation takes the delivery's 2 of A out: 20 − 2 = 18.
            Assert.Equal(18, (await f.ReloadAsync(f.ProductA)).Stock);

            // Invoicing the delivery copies its lines and its 350 into the invoice and flags the
            // delivery as transferred.
            var toInvoice = await s.Transfer(deliveryId, ItemsEnum.GoodDelivery, ItemsEnum.CustomerInvoice, 1);
            int invoiceId = int.Parse(toInvoice.Last());
            var invoice = Ok(await s.GetCustomerInvoicesAsync(invoiceId));
            Assert.Equal(deliveryId, invoice.DeliveryId);
            Assert.Equal(350, invoice.WithoutTaxAmount);
            Assert.Equal(2, (await s.GetCustomerInvoiceItemsAsync(invoiceId: invoiceId)).List.Count);
            Assert.True(Ok(await s.GetGoodDeliverysAsync(deliveryId)).IsTransferred);
            // The invoice comes from a delivery that already took the goods out, so A stays at 18.
            Assert.Equal(18, (await f.ReloadAsync(f.ProductA)).Stock);
        }
    
        /// <summary>
        /// Checks four rules: deleting a validated delivery restores its stock, a quotation
        /// transfers only once, an advance is saved from its dialog without a year, and one payment
        /// settles two invoices and is undone by its delete.
        /// </summary>
        [Fact]
        public async Task Sales_rules_delivery_delete_transfer_once_advance_and_payment_over_two_invoices()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "sales2");
            var s = f.Service;
            Ok(await s.SaveProductWarehouseAsync(new ProductWarehouse { ProductId = f.ProductA.Id, WarehouseId = f.Warehouse.Id }));
            // 10 of A in stock, so the delivery below can take 4 out.
            Ok(await s.SaveStockMovementAsync(new StockMovement { Date = DateTime.Now, TypeId = MovementTypeEnum.In, ProductId = f.ProductA.Id, Quantity = 10, WithoutTaxUnitPrice = 50, Cmup = 50, ExerciceId = f.Exercice.Id, TargetId = f.Warehouse.Id }));

            // a validated delivery takes 4 out; deleting it puts them back
            var d = Ok(await s.SaveGoodDeliveryAsync(new GoodDelivery
            {
                CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today,
                Items = new() { new GoodDeliveryItem { ProductId = f.ProductA.Id, Quantity = 4, WithoutTaxUnitPrice = 100, WithoutTaxAmount = 400, Amount = 400 } }
            }));
            // The delivery is saved unvalidated first, then fetched and saved validated, which is
            // the step that takes 10 − 4 = 6 out.
            d = Ok(await s.GetGoodDeliverysAsync(d.Id));
            d.IsValidated = true;
            Ok(await s.SaveGoodDeliveryAsync(d));
            Assert.Equal(6, (await f.ReloadAsync(f.ProductA)).Stock);
            // Deleting the validated delivery puts the 4 back to 10 and removes every stock
            // movement tied to it.
            Ok(await s.DeleteGoodDeliveryAsync(d.Id));
            Assert.Equal(10, (await f.ReloadAsync(f.ProductA)).Stock);
            Assert.Empty((await s.GetStockMovementsAsync(deliveryId: d.Id)).List);

            // a quotation goes over once only
            var q = Ok(await s.SaveQuotationAsync(new Quotation { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, Items = new() { Line(f.ProductB, 1) } }));
            // The first transfer flags the quotation; a second one throws
            // InvalidOperationException, even with a different target type.
            await s.Transfer(q.Id, ItemsEnum.Quotation, ItemsEnum.CustomerOrder, 1);
            await Assert.ThrowsAsync<InvalidOperationException>(() => s.Transfer(q.Id, ItemsEnum.Quotation, ItemsEnum.CustomerInvoice, 1));

            // two invoices, an advance on the first, one payment over both
            var i1 = Ok(await s.SaveCustomerInvoiceAsync(new CustomerInvoice { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, WithoutTaxAmount = 100, TTC = 120 }));
            var i2 = Ok(await s.SaveCustomerInvoiceAsync(new CustomerInvoice { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, WithoutTaxAmount = 50, TTC = 60 }));
            Assert.NotEqual(i1.Number, i2.Number);
            // saved as its dialog saves it, with no year typed: the sales list's search of the open year finds it
            GestionContext.Current.Company = f.Company;
            GestionContext.Current.Exercice = f.Exercice;
            var adv = await GestionContext.Current.SaveCustomerAdvanceAsync(new CustomerAdvance { CustomerId = f.Customer.Id, InvoiceId = i1.Id, Date = DateTime.Today, Value = 20, PaymentModeId = 1 });
            Assert.False(string.IsNullOrEmpty(adv.Number));
            // The advance carries no ExerciceId of its own, yet a search filtered by the open year
            // finds it.
            Assert.Single((await GestionContext.Current.GetCustomerAdvancesAsync(invoiceId: i1.Id, exerciceId: f.Exercice.Id)).List);

            // 160 = 100 + 60: the first invoice's 120 is met by its 20 advance plus 100, the
            // second's 60 is paid in full.
            var pay = Ok(await s.SaveCustomerPaymentAsync(new CustomerPayment
            {
                CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, Amount = 160, PaymentModeId = 1,
                Items = new()
                {
                    new PaymentItem { ItemTypeId = ItemsEnum.CustomerInvoice, ItemId = i1.Id, Amount = 100, Advance = 20 },
                    new PaymentItem { ItemTypeId = ItemsEnum.CustomerInvoice, ItemId = i2.Id, Amount = 60 }
                }
            }));
            Assert.False(string.IsNullOrEmpty(pay.Number));
            // Both invoices are fully settled, so both report a true Status.
            Assert.True(Ok(await s.GetCustomerInvoicesAsync(i1.Id)).Status);
            Assert.True(Ok(await s.GetCustomerInvoicesAsync(i2.Id)).Status);
            // The payment is found through either of its invoices; here through the second.
            Assert.Single((await s.GetCustomerPaymentsAsync(invoiceId: i2.Id)).List);

            // Deleting the payment sets both invoices back to open and leaves the customer with no
            // payment at all.
            Ok(await s.DeleteCustomerPaymentAsync(pay.Id));
            Assert.False(Ok(await s.GetCustomerInvoicesAsync(i1.Id)).Status);
            Assert.False(Ok(await s.GetCustomerInvoicesAsync(i2.Id)).Status);
            Assert.Empty((await s.GetCustomerPaymentsAsync(customerId: f.Customer.Id)).List);
        }
    
        /// <summary>
        /// Checks that a customer payment settles an invoice together with its validated credit
        /// note, and that deleting it reaches only customer documents even when a supplier payment
        /// holds the same id.
        /// </summary>
        [Fact]
        public async Task A_customer_payment_refunds_the_invoices_credit_note_and_its_delete_leaves_the_supplier_payment_of_the_same_id()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "sales5");
            var s = f.Service;
            var invoice = Ok(await s.SaveCustomerInvoiceAsync(new CustomerInvoice { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, WithoutTaxAmount = 100, TTC = 120 }));
            // A credit note of 60 against the invoice is saved, fetched, then saved again
            // validated.
            var have = Ok(await s.SaveCustomerHaveAsync(new CustomerHave { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, InvoiceId = invoice.Id, WithoutTaxAmount = 50, TTC = 60 }));
            have = Ok(await s.GetCustomerHavesAsync(have.Id));
            have.IsValidated = true;
            Ok(await s.SaveCustomerHaveAsync(have));

            // customer and supplier payments number apart: both are brought to the same id, then a supplier payment pays an order
            async Task<int> Customer() => Ok(await s.SaveCustomerPaymentAsync(new CustomerPayment { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, PaymentModeId = 1 })).Id;
            async Task<int> Supplier(params PaymentItem[] items) => Ok(await s.SaveSupplierPaymentAsync(new SupplierPayment { SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, PaymentModeId = 1, Items = items.ToList() })).Id;
            // Each loop raises the lower of the two ids until neither is below the other, so the
            // next supplier payment and the next customer payment come out with one id, which the
            // check after the customer payment's save expects.
            int c = await Customer(), p = await Supplier();
            while (c < p) c = await Customer();
            while (p < c) p = await Supplier();
            // A supplier order of 10 that the supplier payment pays in full, so its Status shows
            // whether the customer delete reaches it.
            var order = Ok(await s.SaveSupplierOrderAsync(new SupplierOrder { SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, WithoutTaxAmount = 10, TTC = 10 }));
            var supplierPayment = await Supplier(new PaymentItem { ItemTypeId = ItemsEnum.SupplierOrder, ItemId = order.Id, Amount = 10 });

            GestionContext.Current.Company = f.Company;
            GestionContext.Current.Exercice = f.Exercice;
            // The payment screen opens on the invoice chosen in the sales list, passed through
            // this entry of GestionContext.Items; loading is done once its list holds the invoice
            // and its credit note.
            GestionContext.Items["Sales.SelectedCustomerInvoice"] = invoice;
            var payment = new CustomerPaymentViewModel { CloseAction = () => { } };
            await GestionDatabase.LoadScreenAsync(payment, nameof(payment.Items), () => payment.Items.Count == 2);
            // saved as the screen's Save saves it (its void form ends in a message box): the ticked lines
            var pay = await GestionContext.Current.SaveCustomerPaymentAsync(new CustomerPayment
            {
                CustomerId = f.Customer.Id, Date = DateTime.Today, Amount = payment.Amount, PaymentModeId = 1,
                Items = payment.Items.Where(i => i.IsSelected).Select(i => i.PaymentItem).ToList()
            });
            // The customer payment's id equals the supplier payment's id.
            Assert.Equal(supplierPayment, pay.Id);
            Assert.True(Ok(await s.GetCustomerInvoicesAsync(invoice.Id)).Status);
            Assert.True(Ok(await s.GetCustomerHavesAsync(have.Id)).Status);

            // Deleting the customer payment reopens the invoice and the credit note, while the
            // supplier order stays settled.
            Ok(await s.DeleteCustomerPaymentAsync(pay.Id));
            Assert.False(Ok(await s.GetCustomerInvoicesAsync(invoice.Id)).Status);
            Assert.False(Ok(await s.GetCustomerHavesAsync(have.Id)).Status);
            Assert.True(Ok(await s.GetSupplierOrdersAsync(order.Id)).Status);
            // The supplier payment still has its one order line, found by payment id and item
            // type.
            var line = Assert.Single((await s.GetPaymentItemsAsync(supplierPayment, ItemsEnum.SupplierOrder)).List);
            // one line of a payment is deleted by its payment, type and item
            Assert.True((await s.DeletePaymentItemAsync(line)).IsOperationSuccess);
            Assert.Empty((await s.GetPaymentItemsAsync(supplierPayment, ItemsEnum.SupplierOrder)).List);

            // once its invoice is deleted, the credit note opens on its own chain
            Ok(await s.DeleteCustomerInvoiceAsync(invoice.Id));
            var note = new CustomerHaveViewModel(have);
            await GestionDatabase.LoadScreenAsync(note, nameof(note.WorkflowItems), () => note.WorkflowItems != null);
            Assert.Single(note.WorkflowItems);
        }

        /// <summary>
        /// Builds an invoice on its screen, adds a line by bar code, checks a rate tax, saves, then
        /// checks that a second invoice gets another number and that both are listed in the open
        /// year.
        /// </summary>
        [Fact]
        public async Task An_invoice_made_on_its_screen_with_a_scanned_line_takes_the_current_year_so_the_sales_list_finds_it_and_the_next_gets_the_next_number()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "sales6");
            GestionContext.Current.Company = f.Company;
            GestionContext.Current.Exercice = f.Exercice;
            // The screen takes the company and year from GestionContext.Current; loading counts as
            // finished once its list of other expenses is set.
            var screen = new CustomerInvoiceViewModel();
            await GestionDatabase.LoadScreenAsync(screen, nameof(screen.OtherExpenseList), () => screen.OtherExpenseList != null);
            screen.Customer = f.Customer;
            screen.CustomerId = f.Customer.Id;
            // A line for B is added directly, with the customer's id for its pricing.
            screen.ItemsList.Add(new CustomerInvoiceItemViewModel(new CustomerInvoiceItem { Product = f.ProductB, ProductId = f.ProductB.Id, Quantity = 1 }, f.Customer.Id));
            // a bar code scanned while a new line has no product yet adds the scanned product's line
            f.ProductA.BarCode = "SCAN-sales6";
            Ok(await f.Service.SaveProductAsync(f.ProductA));
            var blank = new CustomerInvoiceItemViewModel(f.Customer.Id);
            screen.ItemsList.Add(blank);
            // Setting BarCode starts the lookup; the wait ends when the screen is no longer
            // waiting and the last line is no longer the blank one.
            await GestionDatabase.LoadScreenAsync(screen, nameof(screen.IsWaiting), () => !screen.IsWaiting && screen.ItemsList.Last() != blank, () => screen.BarCode = "SCAN-sales6");
            Assert.Equal(f.ProductA.Id, screen.ItemsList.Last().ProductId);
            // a rate tax follows the scanned line's amount when the line changes
            var rate = new CustomerInvoiceOtherTaxeViewModel { Invoice = screen, Taxe = Ok(await f.Service.SaveOtherTaxeAsync(new OtherTaxe { Name = "Rate sales6", TypeId = TaxeTypeEnum.Rate, Value = 10 })) };
            screen.TaxeList.Add(rate);
            screen.ItemsList.Last().WithoutTaxUnitPrice = 100;
            screen.ItemsList.Last().Quantity = 2;
            Assert.Equal(screen.WithoutTaxAmount / 10, rate.Value, 2);
            // The tax and the blank line are taken off, so the save stores only product lines.
            screen.TaxeList.Remove(rate);
            screen.ItemsList.Remove(blank);
            // The screen's own Save is run, which gives the invoice its number and the open year.
            await GestionDatabase.ScreenSaveAsync(screen.Save);
            // the next invoice of the year, made as a transfer makes it, with the source's year
            var next = Ok(await f.Service.SaveCustomerInvoiceAsync(new CustomerInvoice { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today }));
            Assert.NotEqual(screen.Number, next.Number);
            // The search of the open year finds both invoices, the newer number first.
            var list = await GestionContext.Current.GetCustomerInvoicesAsync(customerId: f.Customer.Id, exerciceId: GestionContext.Current.Exercice.Id);
            Assert.Equal(new[] { next.Number, screen.Number }, list.List.Select(i => i.Number));
        }

        /// <summary>
        /// Checks an invoice with its other tax and expense, its advances, a payment deadline and a
        /// credit note, and the sales state, summary, tax and top product figures built from them.
        /// </summary>
        [Fact]
        public async Task Invoice_with_taxes_expenses_own_advances_deadline_credit_note_and_sales_states()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "sales3");
            var s = f.Service;
            var tax = Ok(await s.SaveOtherTaxeAsync(new OtherTaxe { Name = "Stamp", Value = 1 }));
            var expense = Ok(await s.SaveOtherExpenseAsync(new OtherExpense { Name = "Transport", Value = 10 }));
            // The invoice totals add up as 300 without tax + 60 Tav + 1 other tax + 10 expense =
            // 371.
            var invoice = Ok(await s.SaveCustomerInvoiceAsync(new CustomerInvoice
            {
                CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today,
                WithoutTaxAmount = 300, TavAmount = 60, TTC = 371, OtherTaxes = 1, OtherExpense = 10,
                Items = new() { new CustomerInvoiceItem { ProductId = f.ProductA.Id, Quantity = 3, WithoutTaxUnitPrice = 100, WithoutTaxAmount = 300, TavAmount = 60, Amount = 360, SerialNumber = "SN-1;SN-2" } },
                Taxes = new() { new CustomerInvoiceOtherTaxe { TaxeId = tax.Id, Value = 1 } },
                Expenses = new() { new CustomerInvoiceOtherExpense { OtherId = expense.Id, Value = 10, WithoutTaxAmount = 10, Amount = 10 } }
            }));
            // an advance on the invoice, another on an order: the screen of the invoice, which has no order or delivery, lists its own only
            var own = Ok(await s.SaveCustomerAdvanceAsync(new CustomerAdvance { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, InvoiceId = invoice.Id, Date = DateTime.Today, Value = 90, PaymentModeId = 1 }));
            var order = Ok(await s.SaveCustomerOrderAsync(new CustomerOrder { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today }));
            Ok(await s.SaveCustomerAdvanceAsync(new CustomerAdvance { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, OrderId = order.Id, Date = DateTime.Today, Value = 50, PaymentModeId = 1 }));
            // the invoice screen loads the invoice's own other tax
            GestionContext.Current.Company = f.Company;
            GestionContext.Current.Exercice = f.Exercice;
            // The screen is loaded from the stored invoice; LoadItemsAsync is started and the wait
            // ends once PaymentLines is set.
            var screen = new CustomerInvoiceViewModel(Ok(await s.GetCustomerInvoicesAsync(invoice.Id)));
            await GestionDatabase.LoadScreenAsync(screen, nameof(screen.PaymentLines), () => screen.PaymentLines != null, () => _ = screen.LoadItemsAsync());
            await Task.Delay(200); // the lines are added just after the list is set
            // Only the invoice's own advance of 90 is listed.
            Assert.Equal(own.Number, screen.PaymentLines.Single().Number);
            Assert.Equal(tax.Id, screen.TaxeList.Single().TaxeId);
            Assert.Equal(10, (await s.GetCustomerInvoiceOtherExpensesAsync(invoice.Id)).List.Single().Value);
            Ok(await s.SavePaymentDeadlineAsync(new PaymentDeadline { InvoiceId = invoice.Id, NatureMarchandise = "tools", DelaiPaiementSecteurActivite = 60 }));
            Assert.Equal(60, (await s.GetPaymentDeadlinesAsync(invoice.Id)).List.Single().DelaiPaiementSecteurActivite);

            var have = Ok(await s.SaveCustomerHaveAsync(new CustomerHave { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, InvoiceId = invoice.Id, WithoutTaxAmount = 100, TTC = 120 }));
            Assert.False(string.IsNullOrEmpty(have.Number));
            Assert.Single((await s.GetCustomerHavesAsync(invoiceId: invoice.Id)).List);

            // Taken over yesterday to tomorrow: the customer has 300 invoiced and 100 credited.
            var state = (await s.GetSalesStatesAsync(f.Company.Id, DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1))).List.Single(x => x.CustomerId == f.Customer.Id);
            Assert.Equal(300, state.WithoutaxAmount);
            Assert.Equal(100, state.HaveWithoutaxAmount);
            // the sales state screen shows the year's states; a cleared date leaves none of them on show
            var states = new SalesStateListViewModel();
            await GestionDatabase.LoadScreenAsync(states, nameof(states.Items), () => states.Items?.Count > 0);
            Assert.Equal(300, states.Items.Single(x => x.CustomerId == f.Customer.Id).WithoutaxAmount);
            states.StartDate = null;
            Assert.Empty(states.Items);
            // The exercise summary holds the same 300 invoiced and 100 credited.
            var resume = Ok(await s.GetSalesResumeAsync(f.Exercice.Id));
            Assert.Equal(300, resume.InvoiceWithoutTaxAmount);
            Assert.Equal(100, resume.HaveWithoutTaxAmount);
            var ras = Ok(await s.GetTvaRasStatesAsync(f.Exercice.Id, ThirdPartyFamilyTypeEnum.CUSTOMER, f.Customer.Id, null, null));
            Assert.Equal(invoice.Number, ras.InvoiceNumber);
            Assert.Equal(1, ras.TavRasRate);
            // A is the only product sold, 3 of it.
            var top = Ok(await s.GetTopProduct(f.Exercice.Id));
            Assert.Equal(f.ProductA.Id, top.Id);
            Assert.Equal(3, top.Quantity);
        }

        /// <summary>
        /// Checks that a credit note counts for its representative before validation, adds its
        /// goods to stock when validated, values them at the product's Cmup and takes them out
        /// again when validation is removed.
        /// </summary>
        [Fact]
        public async Task A_customer_credit_note_puts_its_goods_back_in_stock_when_validated_and_out_when_devalidated()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "sales4");
            var s = f.Service;
            var rep = Ok(await s.SaveCommercialAsync(new Commercial { Name = "Rep sales4", CompanyId = f.Company.Id }));
            var have = Ok(await s.SaveCustomerHaveAsync(new CustomerHave
            {
                CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, WithoutTaxAmount = 100, CommercialId = rep.Id,
                Items = new() { new CustomerHaveItem { ProductId = f.ProductA.Id, Quantity = 1, WithoutTaxUnitPrice = 100, WithoutTaxAmount = 100 } }
            }));
            // The summary for this representative already counts the 100 of the credit note while
            // it is still unvalidated.
            Assert.Equal(100, Ok(await s.GetSalesResumeAsync(f.Exercice.Id, rep.Id)).HaveWithoutTaxAmount);
            have = Ok(await s.GetCustomerHavesAsync(have.Id));
            // Validation puts the credit note's 1 of A into stock.
            have.IsValidated = true;
            Ok(await s.SaveCustomerHaveAsync(have));
            Assert.Equal(1, (await f.ReloadAsync(f.ProductA)).Stock);
            Assert.Equal(50, (await f.ReloadAsync(f.ProductA)).Cmup); // back at its cost, not at the 100 it was sold at
            // Removing validation takes the 1 out again, back to 0.
            have.IsValidated = false;
            Ok(await s.SaveCustomerHaveAsync(have));
            Assert.Equal(0, (await f.ReloadAsync(f.ProductA)).Stock);
        }

        /// <summary>
        /// Checks that a second quotation reusing the first one's number in the same year is
        /// refused, with a message that quotes the number.
        /// </summary>
        [Fact]
        public async Task A_quotation_number_already_used_in_the_year_is_refused()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "sales5");
            var s = f.Service;
            var first = Ok(await s.SaveQuotationAsync(new Quotation { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today }));
            var twin = await s.SaveQuotationAsync(new Quotation { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, Number = first.Number });
            Assert.False(twin.IsOperationSuccess);
            Assert.Equal("Ce numéro '" + first.Number + "' est déjà utilisé, veuillez choisir un autre", twin.ErrorMessage);
        }
    }
}
