/*
 * Checks commission, quotation, product and dashboard figures against invoices, quotations,
 * payments and advances that each test saves in its own folder. The Invoice helper builds customer
 * invoices whose TTC is always 1.2 times the amount without tax, so the expected totals can be
 * worked out by hand. Figures are read either for the current month, found among the twelve months
 * the service returns, or over a range of dates, and documents that are unvalidated or belong to
 * another representative serve as controls that must be left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Helper;
using Xunit;
using static MiteNia.Tests.GestionTradeFolder;

namespace MiteNia.Tests
{
    /// <summary>
    /// A sales representative's commission, the quotation, product and dashboard
    /// figures, checked against the documents each test makes.
    /// </summary>
    [Collection("Gestion")]
    public class GestionStatisticsTests
    {
        /// <summary>
        /// The fixture shared by the collection; each test passes it to
        /// GestionTradeFolder.CreateAsync.
        /// </summary>
        private readonly GestionDatabase _db;

        public GestionStatisticsTests(GestionDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// Builds an invoice dated today with TTC = 1.2 × withoutTax; with a product it holds one
        /// line whose unit price is withoutTax / quantity, so 300 over 3 gives 100 a unit and 360
        /// TTC.
        /// </summary>
        private static CustomerInvoice Invoice(GestionTradeFolder f, double withoutTax, bool validated, int? commercialId = null, Product p = null, double quantity = 0)
        {
            return new CustomerInvoice
            {
                CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, CommercialId = commercialId,
                IsValidated = validated, WithoutTaxAmount = withoutTax, TTC = withoutTax * 1.2,
                Items = p == null ? null : new() { new CustomerInvoiceItem { ProductId = p.Id, Quantity = quantity, WithoutTaxUnitPrice = withoutTax / quantity, UnitPrice = withoutTax / quantity, WithoutTaxAmount = withoutTax, Amount = withoutTax } }
            };
        }

        [Fact]
        public async Task Commission_of_a_representative_by_invoice_and_by_payment()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "comm1");
            var s = f.Service;
            // One tier at 2 up to 10000, reckoned on customer invoices.
            var scheme = Ok(await s.SaveTradeCommissionAsync(new TradeCommission
            {
                Name = "Palier", CompanyId = f.Company.Id, IsActivated = true, ItemId = ItemsEnum.CustomerInvoice,
                Items = new List<TradeCommissionItem> { new TradeCommissionItem { Until = 10000, Value = 2 } }
            }));
            var rep = Ok(await s.SaveCommercialAsync(new Commercial { Name = "Rep comm1", CompanyId = f.Company.Id, CommissionId = scheme.Id }));
            // The representative has two validated invoices, 1000 and 500; the 999 and 777
            // invoices are controls, and a validated 100 credit note reduces the first.
            var i1 = Ok(await s.SaveCustomerInvoiceAsync(Invoice(f, 1000, true, rep.Id)));
            var i2 = Ok(await s.SaveCustomerInvoiceAsync(Invoice(f, 500, true, rep.Id)));
            Ok(await s.SaveCustomerInvoiceAsync(Invoice(f, 999, false, rep.Id)));   // not validated: left out
            Ok(await s.SaveCustomerInvoiceAsync(Invoice(f, 777, true)));            // another's sale: left out
            Ok(await s.SaveCustomerHaveAsync(new CustomerHave { CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, InvoiceId = i1.Id, IsValidated = true, WithoutTaxAmount = 100, TTC = 120 }));
            // i2 settled by a payment, i1 given an advance of 300
            Ok(await s.SaveCustomerPaymentAsync(new CustomerPayment
            {
                CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, Amount = 600, PaymentModeId = 1,
                Items = new() { new PaymentItem { ItemTypeId = ItemsEnum.CustomerInvoice, ItemId = i2.Id, Amount = 600 } }
            }));
            Ok(await s.SaveCustomerAdvanceAsync(new CustomerAdvance { CustomerId = f.Customer.Id, InvoiceId = i1.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, Value = 300, PaymentModeId = 1 }));
            var from = DateTime.Today.AddDays(-1);
            var to = DateTime.Today;

            // By invoice: 1000 + 500 = 1500 without tax, × 1.2 = 1800, less the 100 credit;
            // without the fifth argument set to true, no details are returned.
            var sales = Ok(await s.GetCalculatedCommissionAsync(rep.Id, from, to, false));
            Assert.Equal((1500, 1800, 100), (sales.WithoutTaxAmount, sales.TTC, sales.HaveWithoutTaxAmount));
            Assert.Empty(sales.Details ?? new());
            var detailed = Ok(await s.GetCalculatedCommissionAsync(rep.Id, from, to, false, true));
            Assert.Equal(new[] { i1.Number, i2.Number }, detailed.Details.Select(d => d.Number).OrderBy(n => n));

            // by payment: the settled invoice counts in full, the open one by what it received
            var paid = Ok(await s.GetCalculatedCommissionAsync(rep.Id, from, to, true, true));
            Assert.Equal((500, 600, 300), (paid.WithoutTaxAmount, paid.TTC, paid.AdvancePayment));
            Assert.Equal(new[] { false, true }, paid.Details.OrderBy(d => d.Number).Select(d => d.Status));
            // A range after today holds no payment, so the TTC is 0.
            Assert.Equal(0, Ok(await s.GetCalculatedCommissionAsync(rep.Id, DateTime.Today.AddDays(1), DateTime.Today.AddDays(2), true)).TTC);

            // the commission report's base, as the state screen builds it: amounts without tax
            double Base(TradeCommission commission, CalculatedCommercialCommission calculated) =>
                new List<CommissionItem> { new() { Commission = commission, Calculated = calculated } }.GetCommissionItemsData().Rows.Cast<MiteNia.WPF.Gestion.Reporting.Data.DataReport.CommissionItemRow>().First().TotalAmount;
            // 1500 − 100 credited = 1400 on an invoice scheme.
            Assert.Equal(1400, Base(scheme, detailed));
            // On a scheme reckoned by regulation the total is 500 + 300 received = 800.
            Assert.Equal(800, Base(new TradeCommission { ItemId = ItemsEnum.CustomerRegulation, Items = scheme.Items }, paid));
        }

        [Fact]
        public async Task Quotation_statistics_count_transferred_and_open_validated_quotations_per_month()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "qstat");
            var s = f.Service;
            var rep = Ok(await s.SaveCommercialAsync(new Commercial { Name = "Rep qstat", CompanyId = f.Company.Id }));
            // Builds a quotation of one line of 100 for A, optionally validated and tied to a
            // representative.
            Quotation New(bool validated, int? commercialId) => new Quotation
            {
                CustomerId = f.Customer.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, IsValidated = validated, CommercialId = commercialId,
                Items = new() { new QuotationItem { ProductId = f.ProductA.Id, Quantity = 1, WithoutTaxUnitPrice = 100, WithoutTaxAmount = 100, Amount = 100 } }
            };
            var q1 = Ok(await s.SaveQuotationAsync(New(true, rep.Id)));
            Ok(await s.SaveQuotationAsync(New(true, null)));
            Ok(await s.SaveQuotationAsync(New(false, null)));   // not validated: left out
            // q1 goes to an order, so it counts as transferred; the other validated one stays
            // open.
            await s.Transfer(q1.Id, ItemsEnum.Quotation, ItemsEnum.CustomerOrder, 1);

            // Twelve months come back; only the current month holds quotations, one transferred
            // and one open, and the unvalidated one is counted nowhere.
            var all = await s.GetQuotationStaticsAsync(f.Exercice.Id);
            Assert.True(all.IsOperationSuccess, all.ErrorMessage);
            Assert.Equal(12, all.List.Count);
            var month = all.List.Single(m => m.From <= DateTime.Today && m.To >= DateTime.Today);
            Assert.Equal((1, 1), (month.Transferred, month.NotTransferred));
            Assert.Equal((1, 1), (all.List.Sum(m => m.Transferred), all.List.Sum(m => m.NotTransferred)));
            // Filtered by the representative, only q1 remains.
            var mine = (await s.GetQuotationStaticsAsync(f.Exercice.Id, rep.Id)).List.Single(m => m.From <= DateTime.Today && m.To >= DateTime.Today);
            Assert.Equal((1, 0), (mine.Transferred, mine.NotTransferred));
        }

        [Fact]
        public async Task Product_history_margin_suggestions_and_monthly_figures_come_from_the_invoices()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "pstat");
            var s = f.Service;
            // A's Cmup is set to 40 and 5 are received at 40, giving the margin a cost.
            var a = await f.ReloadAsync(f.ProductA);
            a.Cmup = 40;
            Ok(await s.SaveProductAsync(a));
            Ok(await s.SaveProductWarehouseAsync(new ProductWarehouse { ProductId = f.ProductA.Id, WarehouseId = f.Warehouse.Id }));
            Ok(await s.SaveStockMovementAsync(new StockMovement { Date = DateTime.Now, TypeId = MovementTypeEnum.In, ProductId = f.ProductA.Id, Quantity = 5, WithoutTaxUnitPrice = 40, Cmup = 40, ExerciceId = f.Exercice.Id, TargetId = f.Warehouse.Id }));
            // Sold at 300 for 3 (100 each) and 180 for 2 (90 each).
            Ok(await s.SaveCustomerInvoiceAsync(Invoice(f, 300, true, null, f.ProductA, 3)));
            Ok(await s.SaveCustomerInvoiceAsync(Invoice(f, 180, true, null, f.ProductA, 2)));

            var history = await s.GetProductSalesHistoryAsync(f.ProductA.Id);
            Assert.True(history.IsOperationSuccess, history.ErrorMessage);
            // The history lists the later sale at 90 before the earlier one at 100; passing 1
            // returns a single row.
            Assert.Equal(new[] { 90.0, 100.0 }, history.List.Select(h => h.WithoutTaxUnitPrice));
            Assert.Equal(f.Customer.Name, history.List[0].CustomerName);
            Assert.Single((await s.GetProductSalesHistoryAsync(f.ProductA.Id, 1)).List);

            // The suggestion for the customer is A at 90, its latest price.
            var suggestion = Ok(await s.GetProductSuggestion(f.Customer.Id));
            Assert.Equal((f.ProductA.Id, 90.0), (suggestion.ProductId, suggestion.WithoutTaxUnitPrice));

            // 3 + 2 = 5 sold for 300 + 180 = 480, at a Cmup of 40.
            var margin = Ok(await s.GetProductSalesMarginAsync(f.Exercice.Id, null, null, null));
            Assert.Equal((f.ProductA.Id, 5.0, 480.0), (margin.ProductId, margin.Quantity, margin.WithoutTaxAmount));
            Assert.Equal(40, margin.Cmup);

            // The month of today holds the same 5 and 480.
            var months = await s.GetProductHistoricStaticsAsync(f.ProductA.Id, f.Exercice.Id);
            Assert.True(months.IsOperationSuccess, months.ErrorMessage);
            Assert.Equal(12, months.List.Count);
            var month = months.List.Single(m => m.From <= DateTime.Today && m.To >= DateTime.Today);
            Assert.Equal((5.0, 480.0), (month.Sales, month.SalesWithoutTaxAmount));
        }

        [Fact]
        public async Task Dashboard_turnover_per_month_from_validated_invoices()
        {
            var f = await GestionTradeFolder.CreateAsync(_db, "dash");
            var s = f.Service;
            // Only the validated 300 counts as sales, giving 360 with tax, while the validated
            // supplier invoice gives 100 of purchases.
            Ok(await s.SaveCustomerInvoiceAsync(Invoice(f, 300, true)));
            Ok(await s.SaveCustomerInvoiceAsync(Invoice(f, 999, false)));   // not validated: left out
            Ok(await s.SaveSupplierInvoiceAsync(new SupplierInvoice { SupplierId = f.Supplier.Id, ExerciceId = f.Exercice.Id, Date = DateTime.Today, IsValidated = true, WithoutTaxAmount = 100, TTC = 120 }));

            var dashboard = Ok(await s.GetDashboardStaticsAsync(f.Exercice.Id));
            Assert.Equal(12, dashboard.TurnoverEvolutionList.Count);
            var month = dashboard.TurnoverEvolutionList.Single(m => m.From <= DateTime.Today && m.To >= DateTime.Today);
            Assert.Equal((300.0, 360.0, 100.0), (month.SalesWithoutTaxAmount, month.SalesAmount, month.PurchasesWithoutTaxAmount));
            Assert.Equal(300, dashboard.TurnoverEvolutionList.Sum(m => m.SalesWithoutTaxAmount));
        }
    }
}
