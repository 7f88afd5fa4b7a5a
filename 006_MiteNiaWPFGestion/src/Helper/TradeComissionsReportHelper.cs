/*
 * Turns commercial commission data into rows for report data tables. Two overloads list the
 * documents behind a commission, one from invoices and one from the first item's calculated
 * details; both default the period to the current exercise and number pages in blocks of 28 rows.
 * The third splits each item's total across tiers ordered by their upper bound and computes the
 * commission earned in each tier. Field and type labels come from the AppHelper trade item and
 * trade type lists, matched on the enum's integer value.
 */
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Reporting;
using static MiteNia.WPF.Gestion.Reporting.Data.DataReport;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiteNia.WPF.Gestion.Helper
{
    internal static class TradeComissionsReport
    {
        /// <summary>
        /// Adds one row per invoice whatever its amount, and every row repeats the commercial,
        /// company, period, field and application labels.
        /// </summary>
        public static TradeCommissionDataTable GetCommisionData(this Commercial commercial, TradeCommission commission, List<CustomerInvoice> invoices, DateTime? start, DateTime? end)
        {
            var result = new TradeCommissionDataTable
            {
                TableName = nameof(TradeCommission),
            };

            // A null start or end falls back to the current exercise's dates before the period
            // text is formatted.
            start = start ?? AppContext.Current.Exercice.StartDate;
            end = end ?? AppContext.Current.Exercice.EndDate;

            int subTotal = 1, currentPage = 1;
            foreach (CustomerInvoice invoice in invoices)
            {
                TradeCommissionRow row = result.NewTradeCommissionRow();

                row.InvoiceNumber = invoice.Number;
                row.InvoiceDate = invoice.Date;
                row.InvoiceCustomerName = invoice?.Customer?.Name;
                row.InvoiceWithoutTaxAmount = invoice.WithoutTaxAmount;
                row.Page = currentPage;
                row.Commercial = commercial?.Name;
                row.CompanyName = AppContext.Current.Company?.Name;
                row.Periode = $"Du {start:dd/MM/yyy} à {end:dd/MM/yyy}";
                // When no trade item matches, Domaine is left null.
                row.Domaine = AppHelper.GetTradeItems().FirstOrDefault(a => a.Value == (int)commission.ItemId)?.Text;
                // Application starts as the item text and is then always overwritten, either by
                // the type text for permanent commissions or by the commission date range.
                row.Application = AppHelper.GetTradeItems().FirstOrDefault(a => a.Value == (int)commission.ItemId)?.Text;
                if (commission.TypeId == TradeCommissionTypeEnum.Permanence)
                {
                    row.Application = AppHelper.GetTradeTypes().FirstOrDefault(a => a.Value == (int)commission.TypeId)?.Text;
                }
                else
                {
                    row.Application = $"Du {commission.StartDate:dd/MM/yyy} à {commission.EndDate:dd/MM/yyy}";
                }

                // Page is set before this check, so rows 1 to 28 get page 1 and row 29 starts page
                // 2.
                if ((subTotal % 28) == 0)
                    currentPage++;

                result.Rows.Add(row);

                subTotal++;
            }

            return result;
        }

        /// <summary>
        /// Reads only the first CommissionItem, so the list must hold at least one item; its
        /// calculated details become the rows and any later items are ignored.
        /// </summary>
        public static TradeCommissionDataTable GetCommisionData(this List<CommissionItem> cItems, DateTime? start, DateTime? end)
        {
            var result = new TradeCommissionDataTable
            {
                TableName = nameof(TradeCommission),
            };

            start = start ?? AppContext.Current.Exercice.StartDate;
            end = end ?? AppContext.Current.Exercice.EndDate;

            int subTotal = 1, currentPage = 1;
            CommissionItem cItem = cItems.FirstOrDefault();
            foreach (CalculatedDetails calc in cItem.Calculated.Details)
            {
                TradeCommissionRow row = result.NewTradeCommissionRow();

                row.InvoiceNumber = calc.Number;
                row.InvoiceDate = calc.Date;
                row.InvoiceCustomerName = calc?.Customer;
                // Regulation items whose detail has a false Status report the advance payment;
                // otherwise the amount is net of haves, for example 1000 without tax minus 200 of
                // haves gives 800.
                row.InvoiceWithoutTaxAmount = (cItem.Commission.ItemId == MiteNia.Gestion.Service.Data.Enum.ItemsEnum.CustomerRegulation && !calc.Status)
                                                ? calc.AdvancePayment
                                                : calc.WithoutTaxAmount - calc.HaveWithoutTaxAmount;
                row.Page = currentPage;
                row.Commercial = cItem.Commercial?.Name;
                row.CompanyName = AppContext.Current.Company?.Name;
                row.Periode = $"Du {start:dd/MM/yyy} à {end:dd/MM/yyy}";
                row.Domaine = AppHelper.GetTradeItems().FirstOrDefault(a => a.Value == (int)cItem.Commission.ItemId)?.Text;
                row.Application = AppHelper.GetTradeItems().FirstOrDefault(a => a.Value == (int)cItem.Commission.ItemId)?.Text;
                if (cItem.Commission.TypeId == TradeCommissionTypeEnum.Permanence)
                {
                    row.Application = AppHelper.GetTradeTypes().FirstOrDefault(a => a.Value == (int)cItem.Commission.TypeId)?.Text;
                }
                else
                {
                    row.Application = $"Du {cItem.Commission.StartDate:dd/MM/yyy} à {cItem.Commission.EndDate:dd/MM/yyy}";
                }

                if ((subTotal % 28) == 0)
                    currentPage++;

                // Rows with a zero or negative amount are dropped and do not advance subTotal.
                if (row.InvoiceWithoutTaxAmount > 0)
                {
                    result.Rows.Add(row);
                    subTotal++;
                }
            }

            return result;
        }

        /// <summary>
        /// Emits one row per commission tier for each item, each row carrying the item's total and
        /// the slice of it that falls inside that tier.
        /// </summary>
        public static CommissionItemDataTable GetCommissionItemsData(this List<CommissionItem> cItems)
        {
            var result = new CommissionItemDataTable
            {
                TableName = nameof(CommissionItem),
            };

            foreach (CommissionItem cItem in cItems)
            {
                // Tiers must be ascending by Until because each tranche starts at the previous
                // tier's bound.
                var orderedItems = cItem.Commission.Items.OrderBy(a => a.Until).ToList();
                // calculate total amount
                double totalAmount = 0.0;
                // Regulation commissions add advance payments to the net total; other commissions
                // use the amount without tax minus haves.
                if (cItem.Commission.ItemId == MiteNia.Gestion.Service.Data.Enum.ItemsEnum.CustomerRegulation)
                {
                    totalAmount = cItem.Calculated.WithoutTaxAmount + cItem.Calculated.AdvancePayment - cItem.Calculated.HaveWithoutTaxAmount;
                }
                else
                {
                    totalAmount = cItem.Calculated.WithoutTaxAmount - cItem.Calculated.HaveWithoutTaxAmount;
                }

                double culmToDate = 0.0;
                foreach (var item in orderedItems)
                {
                    CommissionItemRow row = result.NewCommissionItemRow();
                    row.CommercialName = cItem?.Commercial?.Name;
                    row.CommercialId = cItem?.Commercial?.Id ?? 0;
                    row.Application = AppHelper.GetTradeItems().FirstOrDefault(a => a.Value == (int)cItem.Commission.ItemId)?.Text;
                    row.Until = item.Until;
                    row.Rate = item.Value / 100;
                    row.TotalAmount = totalAmount;

                    // tranche of this "item.Until"
                    if ((totalAmount - culmToDate) > 0)
                    {
                        // Example: a total of 15000 with tiers 10000 at 2 and 20000 at 5 gives a
                        // 10000 tranche earning 200, then a 5000 tranche earning 250; any further
                        // tier gets no tranche or commission because nothing is left.
                        var _tg = totalAmount > item.Until ? item.Until : totalAmount;
                        row.Tranche = _tg - culmToDate;
                        row.Commission = row.Tranche * item.Value / 100;
                        // culmToDate takes the tier's bound even when the total stops short of it,
                        // which makes every later tier skip the calculation.
                        culmToDate = item.Until;
                    }

                    result.Rows.Add(row);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Input to the commission report builders: the commercial, the commission rule whose item,
    /// type, dates and tiers shape the rows, the calculated totals and details, and the related
    /// haves.
    /// </summary>
    internal class CommissionItem
    {
        public Commercial Commercial { get; set; }

        public TradeCommission Commission { get; set; }

        public CalculatedCommercialCommission Calculated { get; set; }

        public List<CustomerHave> Haves { get; set; }
    }
}
