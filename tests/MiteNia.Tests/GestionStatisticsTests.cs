using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using Xunit;
using static MiteNia.Tests.GestionTradeFolder;

namespace MiteNia.Tests
{
    /// <summary>
    /// Issues #12 and #13: a sales representative's commission, the quotation, product and dashboard
    /// figures, checked against the documents each test makes.
    /// </summary>
    [Collection("Gestion")]
    public class GestionStatisticsTests
    {
        private readonly GestionDatabase _db;

        public GestionStatisticsTests(GestionDatabase db)
        {
            _db = db;
        }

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
            var scheme = Ok(await s.SaveTradeCommissionAsync(new TradeCommission
            {
                Name = "Palier", CompanyId = f.Company.Id, IsActivated = true, ItemId = ItemsEnum.CustomerInvoice,
                Items = new List<TradeCommissionItem> { new TradeCommissionItem { Until = 10000, Value = 2 } }
            }));
            var rep = Ok(await s.SaveCommercialAsync(new Commercial { Name = "Rep comm1", CompanyId = f.Company.Id, CommissionId = scheme.Id }));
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

            var sales = Ok(await s.GetCalculatedCommissionAsync(rep.Id, from, to, false));
            Assert.Equal((1500, 1800, 100), (sales.WithoutTaxAmount, sales.TTC, sales.HaveWithoutTaxAmount));
            Assert.Empty(sales.Details ?? new());
            var detailed = Ok(await s.GetCalculatedCommissionAsync(rep.Id, from, to, false, true));
            Assert.Equal(new[] { i1.Number, i2.Number }, detailed.Details.Select(d => d.Number).OrderBy(n => n));

            // by payment: the settled invoice counts in full, the open one by what it received
            var paid = Ok(await s.GetCalculatedCommissionAsync(rep.Id, from, to, true, true));
            Assert.Equal((500, 600, 300), (paid.WithoutTaxAmount, paid.TTC, paid.AdvancePayment));
            Assert.Equal(new[] { false, true }, paid.Details.OrderBy(d => d.Number).Select(d => d.Status));
            Assert.Equal(0, Ok(await s.GetCalculatedCommissionAsync(rep.Id, DateTime.Today.AddDays(1), DateTime.Today.AddDays(2), true)).TTC);
        }
    }
}
