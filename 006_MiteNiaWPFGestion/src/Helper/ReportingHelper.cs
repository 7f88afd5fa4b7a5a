/*
 * Turns service entities (invoices, credit notes, payments, advances, orders, stock movements,
 * statistics and company data) into tables that the reports can bind to. Each extension method
 * creates a typed table from DataReport, gives it a fixed TableName, adds one row per input item
 * and copies or derives the row's fields from that item. Company, exercise, warehouse and
 * payment-item data are read from AppContext.Current, so that context must already be loaded
 * before any of these methods runs. The two async methods await service calls: one fetches the
 * warehouses once, the other fetches payment items once per payment. In the situation tables,
 * credit-note amounts are negated so that they subtract from invoice totals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Converter;
using MiteNia.WPF.Gestion.Reporting.Data;
using MiteNia.WPF.Gestion.ViewModel;
using WCustomer = MiteNia.Gestion.Service.Data.Customer;
using WSupplier = MiteNia.Gestion.Service.Data.Supplier;
using WProduct = MiteNia.Gestion.Service.Data.Product;
using WProductMargin = MiteNia.Gestion.Service.Data.ProductSalesMargin;
using WOrderState = MiteNia.Gestion.Service.Data.OrderState;
using WCommercial = MiteNia.Gestion.Service.Data.Commercial;
using WPayment = MiteNia.Gestion.Service.Data.CustomerPayment;
using WPaymentItem = MiteNia.Gestion.Service.Data.PaymentItem;
using WCustomerOrder = MiteNia.Gestion.Service.Data.CustomerOrder;
using WCustomerOrderBase = MiteNia.Gestion.Service.Data.CustomerOrderBase;
using WCustomerInvoice = MiteNia.Gestion.Service.Data.CustomerInvoice;
using WCustomerHave = MiteNia.Gestion.Service.Data.CustomerHave;
using WSupplierInvoice = MiteNia.Gestion.Service.Data.SupplierInvoice;
using WSupplierHave = MiteNia.Gestion.Service.Data.SupplierHave;
using WProductStatics = MiteNia.Gestion.Service.Data.ProductStatics;
using WCustomerAdvance = MiteNia.Gestion.Service.Data.CustomerAdvance;
using WStockMovement = MiteNia.Gestion.Service.Data.StockMovement;

namespace MiteNia.WPF.Gestion.Helper
{
    /// <summary>
    /// Stateless helpers. Every method builds and returns a new table, and nothing is kept between
    /// calls.
    /// </summary>
    internal static class ReportingHelper
    {
        #region generic methods
        /// <summary>
        /// Builds an untyped table from any list by reflection, with one column per public property
        /// of T and one row per list item, in list order. An empty list still gives a table with
        /// all its columns and no rows.
        /// </summary>
        public static DataTable CreateDataTable<T>(List<T> list)
        {
            // Get all the properties
            Type type = typeof(T);
            // The order of the properties fixes the column order, and it is reused as the value
            // order for each row, so both loops must index the same array.
            PropertyInfo[] props = type.GetProperties();

            DataTable dataTable = new DataTable();

            // Define the datatable columns
            foreach (var prop in props)
                dataTable.Columns.Add(new DataColumn(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType));

            // Populate the data table
            foreach (T item in list)
            {
                // One value array per item, filled in column order so that Rows.Add maps each
                // value to the column of the same index.
                object[] values = new object[props.Length];
                for (int i = 0; i < props.Length; i++)
                {
                    //inserting property values to datatable rows
                    values[i] = props[i].GetValue(item);
                }
                dataTable.Rows.Add(values);
            }
            return dataTable;
        }

        /// <summary>
        /// Builds the single-row Company table that carries the company header shown on the
        /// reports.
        /// </summary>
        internal static DataReport.CompanyDataTable GetCompany()
        {
            DataReport.CompanyDataTable table = new DataReport.CompanyDataTable() { TableName = "Company" };
            DataReport.CompanyRow row = table.NewCompanyRow();
            row.Name = AppContext.Current.Company.Name;
            // The two address lines are always joined with a space. The optional parts below are
            // appended only when they are non-empty.
            row.Address = AppContext.Current.Company.AdresseLine1 + " " + AppContext.Current.Company.AdresseLine2;
            // With both City and Zip set, the second line reads "City, Zip". With only Zip set, ",
            // Zip" follows the street line directly.
            if (!string.IsNullOrEmpty(AppContext.Current.Company.City))
                row.Address += "\n" + AppContext.Current.Company.City;
            if (!string.IsNullOrEmpty(AppContext.Current.Company.Zip))
                row.Address += ", " + AppContext.Current.Company.Zip;
            if (!string.IsNullOrEmpty(AppContext.Current.Company.Phone))
                row.Address += "\nTél: " + AppContext.Current.Company.Phone;
            if (!string.IsNullOrEmpty(AppContext.Current.Company.Email))
                row.Address += "\nEmail: " + AppContext.Current.Company.Email;

            // The one-line legal summary is built separately so that it can also be used on its
            // own.
            row.Summary = GetCompanySummary();
            // Stamped with today's date, not with a date from the documents being reported.
            row.Date = DateTime.Today;
            table.AddCompanyRow(row);
            return table;
        }

        /// <summary>
        /// Supplier situation built from credit notes only. Amounts keep their sign here, unlike
        /// the credit-note rows of the overload below, which are negated.
        /// </summary>
        internal static DataReport.SituationDataTable GetSupplierSituationState(this List<WSupplierHave> rapportDetails)
        {
            DataReport.SituationDataTable table = new DataReport.SituationDataTable() { TableName = "Situation" };
            foreach (WSupplierHave have in rapportDetails)
            {
                DataReport.SituationRow row = table.NewSituationRow();
                row.Date = have.Date;
                row.ThirdName = have?.Supplier?.Name;
                row.ThirdNumber = have?.Supplier?.Number;
                row.Number = have.Number;
                row.WithoutTaxAmount = have.WithoutTaxAmount;
                row.DeductionAmount = have.Discount;
                row.TavAmount = have.TavAmount;
                row.TTC = have.TTC;
                row.Type = "Fournisseur";
                // A document with Status true counts as fully paid, so its whole TTC is shown as
                // paid. Otherwise only its AdvancePayment is shown.
                if (have.Status)
                    row.AdvanceAmount = have.TTC;
                else
                    row.AdvanceAmount = have.AdvancePayment;
                // Example: TTC 1200 with an AdvancePayment of 300 and Status false gives a
                // residual of 900. With Status true the residual is 0.
                row.ResidualAmount = row.TTC - row.AdvanceAmount;
                table.AddSituationRow(row);
            }
            return table;
        }

        /// <summary>
        /// Supplier situation that lists the invoices first and then the credit notes, all in one
        /// table. Each row also carries the content label, the commercial and the period, so the
        /// report can show them in its header.
        /// </summary>
        internal static DataReport.SituationDataTable GetSupplierSituationState(this List<WSupplierInvoice> invoices,
            List<WSupplierHave> haves,
            StateContentEnum content = StateContentEnum.Details,
            DateTime? start = null, DateTime? end = null, WCommercial commercial = null)
        {
            DataReport.SituationDataTable table = new DataReport.SituationDataTable() { TableName = "Situation" };
            foreach (WSupplierInvoice item in invoices)
            {
                DataReport.SituationRow row = table.NewSituationRow();
                row.Date = item.Date;
                row.ThirdName = item?.Supplier?.Name;
                row.ThirdNumber = item?.Supplier?.Number;
                row.Number = item.Number;
                row.WithoutTaxAmount = item.WithoutTaxAmount;
                row.DeductionAmount = item.Discount;
                row.TavAmount = item.TavAmount;
                row.TTC = item.TTC;
                row.Type = "Fournisseur";
                if (item.Status)
                    row.AdvanceAmount = item.TTC;
                else
                    row.AdvanceAmount = item.AdvancePayment;
                row.ResidualAmount = row.TTC - row.AdvanceAmount;
                // Only the Balance value gives "Solde". Every other StateContentEnum value is
                // labelled "Détails".
                row.ContentType = content == StateContentEnum.Balance ? "Solde" : "Détails";
                // With no commercial given, the row is labelled "Tous".
                row.Commercial = commercial?.Name ?? "Tous";
                // The period is filled only when a start date is given. A missing end date falls
                // back to today.
                if (start != null)
                    row.Period = string.Format(" du {0:dd/MM/yyyy} au {1:dd/MM/yyyy}", start, end ?? DateTime.Today);
                table.AddSituationRow(row);
            }
            // Credit notes are appended after all the invoices and enter with a negative sign, so
            // column totals net them against the invoices.
            foreach (WSupplierHave item in haves)
            {
                DataReport.SituationRow row = table.NewSituationRow();
                row.Date = item.Date;
                row.ThirdName = item?.Supplier?.Name;
                row.ThirdNumber = item?.Supplier?.Number;
                row.Number = item.Number;
                row.WithoutTaxAmount = -1d * item.WithoutTaxAmount;
                // A credit note has no discount in this table.
                row.DeductionAmount = 0;
                row.TavAmount = -1d * item.TavAmount;
                row.TTC = -1d * item.TTC;
                row.Type = "Fournisseur";
                // A credit note with Status true shows -TTC as paid. With Status false,
                // AdvanceAmount is left unassigned.
                if (item.Status)
                    row.AdvanceAmount = -1d * item.TTC;
                // Example: a credit note with TTC 200 gives TTC -200. Its residual is -200 when
                // Status is false and 0 when Status is true.
                row.ResidualAmount = !item.Status ? -1d * item.TTC : 0d;
                row.ContentType = content == StateContentEnum.Balance ? "Solde" : "Détails";
                row.Commercial = commercial?.Name ?? "Tous";
                if (start != null)
                    row.Period = string.Format(" du {0:dd/MM/yyyy} au {1:dd/MM/yyyy}", start, end ?? DateTime.Today);
                table.AddSituationRow(row);
            }
            return table;
        }

        /// <summary>
        /// Builds the customer payment table: one row per advance, then one row per invoice paid by
        /// each non-unpaid payment. The start and end parameters are not read in the body.
        /// </summary>
        internal static async Task<DataReport.PaymentDataTable> GetCustomerPaymentState(this List<WCustomerAdvance> advances,
            List<WPayment> payments,
            DateTime? start = null, DateTime? end = null)
        {
            DataReport.PaymentDataTable table = new DataReport.PaymentDataTable() { TableName = "Payment" };
            List<WCustomerInvoice> cachInvoices = new List<WCustomerInvoice>();
            // Advance rows. The customer, the document number and the document TTC are taken from
            // the first of Order, Delivery and Invoice that is set.
            foreach (WCustomerAdvance item in advances)
            {
                DataReport.PaymentRow row = table.NewPaymentRow();
                row.Type = "Acompte";
                row.Date = item.Date;
                row.ThirdName = item?.Order?.Customer?.Name ?? item?.Delivery?.Customer?.Name ?? item?.Invoice?.Customer?.Name;
                row.ThirdNumber = item?.Order?.Customer?.Number ?? item?.Delivery?.Customer?.Number ?? item?.Invoice?.Customer?.Number;
                row.ItemNumber = item?.Order?.Number ?? item?.Delivery?.Number ?? item?.Invoice?.Number;
                // Which document supplies the TTC follows the same Order, Delivery, Invoice order
                // as the name and number above.
                var ttc = item?.Order?.TTC ?? item?.Delivery?.TTC ?? item?.Invoice?.TTC;
                // A null TTC makes the lifted comparison false, the same as zero or a negative
                // value, so ItemAmount is then left unassigned.
                if (ttc > 0)
                    row.ItemAmount = ttc.GetValueOrDefault();
                // An advance covers its document only up to its own value, so the paid part of the
                // item equals the advance.
                row.ItemPaidAmount = item.Value;
                row.Number = item.Number;
                row.Amount = item.Value;
                row.Mode = item?.PaymentMode?.Name;
                table.AddPaymentRow(row);
                if (item.Invoice != null)
                    cachInvoices.Add(item.Invoice);
            }
            // Payment rows. One payment that settles several invoices gives several rows, each
            // repeating the payment's total Amount.
            foreach (WPayment payment in payments)
            {
                // Payments flagged Unpaid get no rows at all.
                if (payment.Unpaid)
                    continue;
                // Items are fetched one payment at a time, in sequence, and only for customer
                // invoices.
                var pitems = await AppContext.Current.GetPaymentItemsAsync(payment.Id, ItemsEnum.CustomerInvoice);
                foreach (WPaymentItem item in pitems)
                {
                    DataReport.PaymentRow row = table.NewPaymentRow();
                    row.Type = "Règlement";
                    row.Date = payment.Date;
                    row.ThirdName = payment?.Customer?.Name;
                    row.ThirdNumber = payment?.Customer?.Number;
                    row.Number = payment.Number;
                    row.Amount = payment.Amount;
                    row.Mode = payment?.PaymentMode?.Name;
                    // Deadline stays unassigned when the payment has no deadline date.
                    if (payment.DeadLineDate.HasValue)
                        row.Deadline = payment.DeadLineDate.Value;
                    row.ItemNumber = item?.Number;
                    row.ItemAmount = item.Amount;
                    // The part of the item paid by this payment excludes any earlier advance.
                    // Example: item 500 with an advance of 100 gives 400.
                    row.ItemPaidAmount = item.Amount - item.Advance;
                    table.AddPaymentRow(row);
                }
            }
            return table;
        }

        /// <summary>
        /// Customer counterpart of the credit-note-only supplier situation. The amounts keep their
        /// sign and the rows are labelled "Client".
        /// </summary>
        internal static DataReport.SituationDataTable GetCustomerSituationState(this List<WCustomerHave> rapportDetails)
        {
            DataReport.SituationDataTable table = new DataReport.SituationDataTable() { TableName = "Situation" };
            foreach (WCustomerHave have in rapportDetails)
            {
                DataReport.SituationRow row = table.NewSituationRow();
                row.Date = have.Date;
                row.ThirdName = have?.Customer?.Name;
                row.ThirdNumber = have?.Customer?.Number;
                row.Number = have.Number;
                row.WithoutTaxAmount = have.WithoutTaxAmount;
                row.DeductionAmount = have.Discount;
                row.TavAmount = have.TavAmount;
                row.TTC = have.TTC;
                row.Type = "Client";
                if (have.Status)
                    row.AdvanceAmount = have.TTC;
                else
                    row.AdvanceAmount = have.AdvancePayment;
                row.ResidualAmount = row.TTC - row.AdvanceAmount;
                table.AddSituationRow(row);
            }
            return table;
        }

        /// <summary>
        /// Customer situation over any CustomerOrderBase documents followed by credit notes. It
        /// applies the same rules as the supplier overload, with customer names and the "Client"
        /// label.
        /// </summary>
        internal static DataReport.SituationDataTable GetCustomerSituationState(this List<WCustomerOrderBase> invoices,
            List<WCustomerHave> haves,
            StateContentEnum content = StateContentEnum.Details,
            DateTime? start = null, DateTime? end = null, WCommercial commercial = null)
        {
            DataReport.SituationDataTable table = new DataReport.SituationDataTable() { TableName = "Situation" };
            foreach (WCustomerOrderBase item in invoices)
            {
                DataReport.SituationRow row = table.NewSituationRow();
                row.Date = item.Date;
                row.ThirdName = item?.Customer?.Name;
                row.ThirdNumber = item?.Customer?.Number;
                row.Number = item.Number;
                row.WithoutTaxAmount = item.WithoutTaxAmount;
                row.DeductionAmount = item.Discount;
                row.TavAmount = item.TavAmount;
                row.TTC = item.TTC;
                row.Type = "Client";
                // With Status true the document shows its full TTC as paid, which makes the
                // residual 0.
                if (item.Status)
                    row.AdvanceAmount = item.TTC;
                else
                    row.AdvanceAmount = item.AdvancePayment;
                row.ResidualAmount = row.TTC - row.AdvanceAmount;
                row.ContentType = content == StateContentEnum.Balance ? "Solde" : "Détails";
                row.Commercial = commercial?.Name ?? "Tous";
                if (start != null)
                    row.Period = string.Format(" du {0:dd/MM/yyyy} au {1:dd/MM/yyyy}", start, end ?? DateTime.Today);
                table.AddSituationRow(row);
            }
            // Credit notes are negated and placed after all the documents, so the report totals
            // come out net.
            foreach (WCustomerHave item in haves)
            {
                DataReport.SituationRow row = table.NewSituationRow();
                row.Date = item.Date;
                row.ThirdName = item?.Customer?.Name;
                row.ThirdNumber = item?.Customer?.Number;
                row.Number = item.Number;
                row.WithoutTaxAmount = -1d * item.WithoutTaxAmount;
                row.DeductionAmount = 0;
                row.TavAmount = -1d * item.TavAmount;
                row.TTC = -1d * item.TTC;
                row.Type = "Client";
                if (item.Status)
                    row.AdvanceAmount = -1d * item.TTC;
                // Unsettled credit notes leave a negative residual equal to -TTC, and settled ones
                // leave 0.
                row.ResidualAmount = !item.Status ? -1d * item.TTC : 0d;
                row.ContentType = content == StateContentEnum.Balance ? "Solde" : "Détails";
                row.Commercial = commercial?.Name ?? "Tous";
                if (start != null)
                    row.Period = string.Format(" du {0:dd/MM/yyyy} au {1:dd/MM/yyyy}", start, end ?? DateTime.Today);
                table.AddSituationRow(row);
            }
            return table;
        }

        /// <summary>
        /// One margin row per product for the period from..to. The from and to values are copied
        /// onto every row so the report header can show them.
        /// </summary>
        internal static DataReport.ProductMarginDataTable GetMarginState(this List<WProductMargin> reportDetails,
            DateTime from,
            DateTime to)
        {
            DataReport.ProductMarginDataTable table = new DataReport.ProductMarginDataTable { TableName = "ProductStatics" };
            foreach (WProductMargin productMargin in reportDetails)
            {
                DataReport.ProductMarginRow row = table.NewProductMarginRow();
                row.From = from;
                row.To = to;
                row.Number = productMargin.Number;
                row.Designation = productMargin.Designation;
                row.Amount = productMargin.WithoutTaxAmount;
                row.Quantity = productMargin.Quantity;
                // The margin is the amount without tax minus quantity times Cmup. Example: amount
                // 1000, quantity 10 and Cmup 70 give a margin of 300.
                row.Margin = row.Amount - productMargin.Quantity * productMargin.Cmup;
                // The margin is stored as a fraction of the amount, so the example above gives
                // 0.3, not 30.
                row.MarginPercent = row.Margin / row.Amount;
                table.AddProductMarginRow(row);
            }
            return table;
        }

        /// <summary>
        /// One row per order line, labelled with the third-party kind. The commercial is filled
        /// only for customer orders.
        /// </summary>
        internal static DataReport.OrderStateDataTable GetOrderState(this List<WOrderState> rapportDetails, MiteNia.Gestion.Service.Data.Enum.ThirdPartyFamilyTypeEnum type, WCommercial commercial = null)
        {
            DataReport.OrderStateDataTable table = new DataReport.OrderStateDataTable() { TableName = "OrderState" };
            foreach (WOrderState order in rapportDetails)
            {
                DataReport.OrderStateRow row = table.NewOrderStateRow();
                // A missing date is left unassigned instead of being set to a default, and the
                // same goes for the delivery date below.
                if (order.Date.HasValue)
                {
                    row.Date = order.Date.Value;
                }
                if (order.DeliveryDate.HasValue)
                {
                    row.DeliveryDate = order.DeliveryDate.Value;
                }
                row.Quantity = order.Quantity;
                row.DeliveredQuantity = order.DeliveredQuantity;
                row.Number = order.Number;
                row.ThirdName = order.ThirdName;
                row.ThirdNumber = order.ThirdNumber;
                // Any family type other than CUSTOMER is labelled as supplier.
                row.Type = type == MiteNia.Gestion.Service.Data.Enum.ThirdPartyFamilyTypeEnum.CUSTOMER ? "Client :" : "Fournisseur :";
                row.WithoutTaxAmount = order.WithoutTaxAmount;
                row.ProductNumber = order.ProductNumber;
                row.ProductDesignation = order.ProductDesignation;
                // A commercial given for a supplier report is ignored.
                if (commercial != null && type == MiteNia.Gestion.Service.Data.Enum.ThirdPartyFamilyTypeEnum.CUSTOMER)
                {
                    row.Commercial = commercial.Name;
                }
                table.AddOrderStateRow(row);
            }
            return table;
        }

        /// <summary>
        /// Monthly product statistics. Each row is labelled with the month name of its From date
        /// only, so the year is not shown.
        /// </summary>
        internal static DataReport.ProductStaticsDataTable GetProductStaticsState(this List<WProductStatics> rapportDetails)
        {
            DataReport.ProductStaticsDataTable table = new DataReport.ProductStaticsDataTable() { TableName = "ProductStatics" };
            foreach (WProductStatics item in rapportDetails)
            {
                DataReport.ProductStaticsRow row = table.NewProductStaticsRow();
                row.Period = AppHelper.GetMonthsName(item.From.Month);
                // A missing product leaves the number and the name null.
                row.ProductNumber = item?.Product?.InternalReference;
                row.ProductName = item?.Product?.Designation;
                row.Sales = item.Sales;
                row.Purchases = item.Purchases;
                row.PurchasesWithoutTaxAmount = item.PurchasesWithoutTaxAmount;
                row.PurchasesAmount = item.PurchasesAmount;
                row.SalesWithoutTaxAmount = item.SalesWithoutTaxAmount;
                row.SalesAmount = item.SalesAmount;
                table.AddProductStaticsRow(row);
            }
            return table;
        }

        /// <summary>
        /// Sales state with one row per view model. The company identity and the exercise dates are
        /// repeated on every row.
        /// </summary>
        internal static DataReport.SalesStateDataTable GetSalesState(this List<SalesStateViewModel> rapportDetails)
        {
            DataReport.SalesStateDataTable table = new DataReport.SalesStateDataTable() { TableName = "SalesState" };
            // The check comes after the table is created, but it still stops before any row is
            // built.
            if (rapportDetails == null)
                throw new ArgumentNullException(nameof(rapportDetails));
            foreach (SalesStateViewModel vm in rapportDetails)
            {
                DataReport.SalesStateRow row = table.NewSalesStateRow();
                // Every row is put on page 1.
                row.Page = 1;
                row.Name = AppContext.Current.Company.Name;
                row.TaxIdentifier = AppContext.Current.Company.TaxIdentifier;
                row.ICE = AppContext.Current.Company.ICE;
                // The exercise range is built from the current exercise's start and end dates in
                // dd/MM/yyyy form.
                row.Exercice = "Exercice du   " + AppContext.Current.Exercice.StartDate.ToString("dd/MM/yyyy") + "  Au" + AppContext.Current.Exercice.EndDate.ToString("dd/MM/yyyy");
                row.ItemName = vm.Name;
                row.ItemTaxIdentifier = vm.TaxIdentifier;
                row.ItemICE = vm.ICE;
                row.ItemWithoutaxAmount = vm.WithoutaxAmount;
                row.ItemAmount = vm.Amount;
                row.ItemOldWithoutaxAmount = vm.OldWithoutaxAmount;
                row.ItemOldAmount = vm.OldAmount;
                row.ItemHaveWithoutaxAmount = vm.HaveWithoutaxAmount;
                row.ItemHaveAmount = vm.HaveAmount;
                row.ItemOldHaveWithoutaxAmount = vm.OldHaveWithoutaxAmount;
                row.ItemOldHaveAmount = vm.OldHaveAmount;
                row.AdvanceWithoutaxAmount = vm.AdvanceWithoutaxAmount;
                row.AdvanceAmount = vm.AdvanceAmount;
                table.AddSalesStateRow(row);
            }
            return table;
        }

        /// <summary>
        /// Stock movement listing. It resolves warehouse names and computes the stock after each
        /// movement and its value at Cmup.
        /// </summary>
        internal static async Task<DataReport.StockMvtDataTable> GetStateData(this IList<WStockMovement> rapportDetails,
                  DateTime minDate, DateTime maxDate)
        {
            // The warehouses are loaded once and searched in memory for each movement.
            var warehouse = await AppContext.Current.GetWarehousesAsync();
            DataReport.StockMvtDataTable table = new DataReport.StockMvtDataTable() { TableName = "StockMvt" };
            foreach (WStockMovement item in rapportDetails)
            {
                DataReport.StockMvtRow row = table.NewStockMvtRow();
                row.ProductNumber = item.Product?.InternalReference;
                row.Product = item.Product?.Designation;
                // Movements without a number get one from their Id through a numeric format, so an
                // Id of 42 prints as MOV-0042.
                row.Number = item.Number ?? item.Id.ToString("MOV-0000");
                // Outgoing quantities are shown as negative, and all other types keep their sign.
                row.Quantity = item.TypeId == MovementTypeEnum.Out
                    ? -1d * item.Quantity
                    : item.Quantity;
                row.Cmup = item.Cmup;
                row.Date = item.Date;
                // Shortens the automatic-update reference text, and a null Reference stays null.
                row.Reference = item.Reference?.Replace("Mise à jour par la piece", "MÀJ P ");
                // The type label is looked up by the enum's integer value. An unknown value or a
                // null list gives a null label.
                row.Type = AppHelper.GetMovementTypes()
                    ?.FirstOrDefault(a => a.Value == (int)item.TypeId)?.Text;
                // Default stock, replaced by each branch below.
                row.Stock = 0;
                // Incoming stock is added to the previous quantity. Example: an old quantity of 50
                // and an incoming 20 give 70 in the target warehouse.
                if (item.TypeId == MovementTypeEnum.In)
                {
                    row.Warehouse = warehouse.FirstOrDefault(a => a.Id == item.TargetId)?.Name;
                    row.Stock = item.OldQuantity + item.Quantity;
                }
                else if (item.TypeId == MovementTypeEnum.Out)
                {
                    // Outgoing stock is taken from the source warehouse. Example: an old quantity
                    // of 50 and an outgoing 20 give 30.
                    row.Warehouse = warehouse.FirstOrDefault(a => a.Id == item.SourceId)?.Name;
                    row.Stock = item.OldQuantity - item.Quantity;
                }
                else
                {
                    // Any other movement type shows "source -> target" and keeps the old quantity
                    // as its stock. A warehouse that is not found leaves its side of the arrow
                    // empty.
                    row.Warehouse = warehouse.FirstOrDefault(a => a.Id == item.SourceId)?.Name
                        + " -> " + warehouse.FirstOrDefault(a => a.Id == item.TargetId)?.Name;
                    row.Stock = item.OldQuantity;
                }
                // Values the stock after the movement at the movement's Cmup. Example: a stock of
                // 70 at Cmup 12 gives 840.
                row.StockValue = row.Stock * item.Cmup;
                // The requested date range is stored on every row.
                row.FilterDates = "de " + minDate.ToString("dd/MM/yyyy")
                                        + " à " + maxDate.ToString("dd/MM/yyyy");
                table.AddStockMvtRow(row);
            }
            return table;
        }

        /// <summary>
        /// VAT withholding lines as they come from the service, each with the third kind and the
        /// period of the request.
        /// </summary>
        internal static DataTable GetTavRasState(List<MiteNia.Gestion.Service.Data.TavRasState> states, ThirdPartyFamilyTypeEnum type, DateTime? start, DateTime? end)
        {
            // Columns come straight from the TavRasState properties through CreateDataTable, so
            // adding a property to that type adds a column here.
            DataTable table = CreateDataTable(states);
            table.TableName = "TavRasState";
            // The two label columns are added after the generated ones, so they come last.
            table.Columns.Add("ThirdType", typeof(string));
            table.Columns.Add("Periode", typeof(string));
            foreach (DataRow row in table.Rows)
            {
                row["ThirdType"] = type == ThirdPartyFamilyTypeEnum.CUSTOMER ? "Clients" : "Fournisseurs";
                // A null start or end date prints as empty text inside the interpolated string.
                row["Periode"] = $"Du {start:dd/MM/yyyy} à {end:dd/MM/yyyy}";
            }
            return table;
        }

        /// <summary>
        /// Builds the one-line legal summary used in the Company row. Each non-empty field is
        /// appended with its label in a fixed order.
        /// </summary>
        public static string GetCompanySummary()
        {
            string subTitle = string.Empty;
            // The registered address always opens the summary. A missing company makes the ?.
            // operators yield null, which string concatenation treats as empty.
            subTitle += "Siège social : " + AppContext.Current.Company?.AdresseLine1 + " " + AppContext.Current.Company?.AdresseLine2;
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.City))
                subTitle += ", " + AppContext.Current.Company?.City + " ";
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.TradeRegister))
                subTitle += "- RC : " + AppContext.Current.Company?.TradeRegister + " ";
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.PatentNumber))
                subTitle += "- Patente  n°: " + AppContext.Current.Company?.PatentNumber + " ";
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.TaxIdentifier))
                subTitle += " I.F : " + AppContext.Current.Company?.TaxIdentifier + " ";
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.CNSS))
                subTitle += "- Affiliation CNSS : " + AppContext.Current.Company?.CNSS + " ";
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.ICE))
                subTitle += "- I.C.E : " + AppContext.Current.Company?.ICE + " ";
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.Phone))
                subTitle += "- Tél : " + AppContext.Current.Company?.Phone + " ";
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.Fax))
                subTitle += "- Fax : " + AppContext.Current.Company?.Fax + " ";
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.Email))
                subTitle += "- Email : " + AppContext.Current.Company?.Email + " ";
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.WebSite))
                subTitle += "- Site web : " + AppContext.Current.Company?.WebSite + " ";
            // Returns just the address prefix when every optional field is empty.
            return subTitle;
        }
        #endregion
    }
}
