// Typed data set the report screens fill (tables and rows named as the .rdlc data sets read them).
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MiteNia.WPF.Gestion.Reporting.Data
{
    public partial class DataReport : DataSet
    {
        /// <summary>Row whose typed properties read and write the column of the same name.</summary>
        public abstract class ReportRow : DataRow
        {
            /// <summary>
            /// Rows are never built directly: only a DataTable hands out a DataRowBuilder, so every
            /// row comes from its owning table's NewRow, which ends in NewRowFromBuilder below.
            /// </summary>
            protected ReportRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// CallerMemberName supplies the calling property's name, so each property reads the
            /// column of the same name, and renaming a property renames its column. A DBNull cell
            /// returns default(T): 0 for numbers, false for bool, DateTime.MinValue for dates, and
            /// null for strings and byte arrays. An unset Amount therefore reads 0 and cannot be
            /// told from a stored 0. The cast is an unboxing, which works because the column's type
            /// was taken from the same property type.
            /// </summary>
            protected T Get<T>([CallerMemberName] string column = null) => this[column] is DBNull ? default(T) : (T)this[column];
            /// <summary>
            /// Null is stored as DBNull.Value, so the cell reads back as unset. Value-type
            /// properties never pass null, so their cells become non-null once assigned, even when
            /// the value assigned is 0.
            /// </summary>
            protected void Set(object value, [CallerMemberName] string column = null) => this[column] = value ?? DBNull.Value;
        }

        /// <summary>Table whose columns are the typed properties of its row class.</summary>
        public abstract class ReportTable<TRow> : DataTable where TRow : ReportRow
        {
            /// <summary>
            /// The schema is built once per table instance, before any row exists, so every row of
            /// the table sees the same columns.
            /// </summary>
            protected ReportTable()
            {
                // Only public instance properties declared on TRow itself become columns;
                // DeclaredOnly keeps out those inherited from DataRow and ReportRow. Any public
                // property added to a row class therefore becomes a column, and a row class
                // derived from another row class would get only its own properties. Nullable
                // property types are unwrapped to their underlying type because a DataColumn
                // cannot take Nullable<T>; Set then keeps a null as DBNull.
                foreach (var p in typeof(TRow).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
            }
            /// <summary>
            /// Reports TRow as this table's row type, matching the objects NewRowFromBuilder
            /// creates.
            /// </summary>
            protected override Type GetRowType() => typeof(TRow);
            /// <summary>
            /// Activator looks only for a non-public instance constructor taking one
            /// DataRowBuilder. That is why every row class declares an internal one. A row class
            /// with only a public constructor, or one of another shape, would make NewRow fail with
            /// MissingMethodException.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => (TRow)Activator.CreateInstance(typeof(TRow), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { builder }, null);
        }

        /// <summary>
        /// Typed table for CommissionItemRow. Its two wrappers follow the same pattern as every
        /// table below, so the rules stated here hold for all of them.
        /// </summary>
        public class CommissionItemDataTable : ReportTable<CommissionItemRow>
        {
            /// <summary>
            /// The cast cannot fail, because NewRowFromBuilder always creates a CommissionItemRow.
            /// The row stays detached, and its columns read as default values, until it is added.
            /// </summary>
            public CommissionItemRow NewCommissionItemRow() => (CommissionItemRow)NewRow();
            /// <summary>
            /// Rows.Add throws if the row already belongs to this or another table, so each row
            /// must come from this table's own New method and be added exactly once.
            /// </summary>
            public void AddCommissionItemRow(CommissionItemRow row) => Rows.Add(row);
        }

        /// <summary>
        /// Eight columns: two strings, one int and five doubles; a numeric cell that was never set
        /// reads 0.
        /// </summary>
        public class CommissionItemRow : ReportRow
        {
            /// <summary>
            /// Internal rather than public, so the NonPublic lookup in NewRowFromBuilder finds it
            /// and code outside the assembly cannot create rows.
            /// </summary>
            internal CommissionItemRow(DataRowBuilder builder) : base(builder) { }
            public string CommercialName { get => Get<string>(); set => Set(value); }
            public int CommercialId { get => Get<int>(); set => Set(value); }
            public string Application { get => Get<string>(); set => Set(value); }
            public double Until { get => Get<double>(); set => Set(value); }
            public double Rate { get => Get<double>(); set => Set(value); }
            public double TotalAmount { get => Get<double>(); set => Set(value); }
            public double Tranche { get => Get<double>(); set => Set(value); }
            public double Commission { get => Get<double>(); set => Set(value); }
        }

        public class CompanyDataTable : ReportTable<CompanyRow>
        {
            public CompanyRow NewCompanyRow() => (CompanyRow)NewRow();
            public void AddCompanyRow(CompanyRow row) => Rows.Add(row);
        }

        /// <summary>
        /// Four columns; Date reads DateTime.MinValue until it is assigned.
        /// </summary>
        public class CompanyRow : ReportRow
        {
            internal CompanyRow(DataRowBuilder builder) : base(builder) { }
            public string Name { get => Get<string>(); set => Set(value); }
            public string Address { get => Get<string>(); set => Set(value); }
            public string Summary { get => Get<string>(); set => Set(value); }
            public DateTime Date { get => Get<DateTime>(); set => Set(value); }
        }

        public class OrderDataTable : ReportTable<OrderRow>
        {
            public OrderRow NewOrderRow() => (OrderRow)NewRow();
            public void AddOrderRow(OrderRow row) => Rows.Add(row);
        }

        /// <summary>
        /// The widest row, with 53 columns in one flat record. Columns are keyed by property name,
        /// so names such as OrderNumer and ItemTav must not change while anything reads them by
        /// name.
        /// </summary>
        public class OrderRow : ReportRow
        {
            internal OrderRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Page is an int column and reads 0 on a fresh row.
            /// </summary>
            public int Page { get => Get<int>(); set => Set(value); }
            public string Number { get => Get<string>(); set => Set(value); }
            public string OnlyNumber { get => Get<string>(); set => Set(value); }
            public string QuotationNumber { get => Get<string>(); set => Set(value); }
            public string OrderNumer { get => Get<string>(); set => Set(value); }
            public string Title { get => Get<string>(); set => Set(value); }
            /// <summary>
            /// Bool columns read false when unset, so ShowSubTotal and IsCustomer start as false on
            /// a fresh row.
            /// </summary>
            public bool ShowSubTotal { get => Get<bool>(); set => Set(value); }
            public bool IsCustomer { get => Get<bool>(); set => Set(value); }
            public string CompanySummary { get => Get<string>(); set => Set(value); }
            public string ItemReference { get => Get<string>(); set => Set(value); }
            public string ItemCustomReference { get => Get<string>(); set => Set(value); }
            public string ItemProduct { get => Get<string>(); set => Set(value); }
            public string ItemDescription { get => Get<string>(); set => Set(value); }
            public double ItemQuantity { get => Get<double>(); set => Set(value); }
            public double ItemWithoutTaxUnitPrice { get => Get<double>(); set => Set(value); }
            public double ItemUnitPrice { get => Get<double>(); set => Set(value); }
            public double ItemDiscount { get => Get<double>(); set => Set(value); }
            public double ItemDiscountAmount { get => Get<double>(); set => Set(value); }
            public double ItemWithoutTaxAmount { get => Get<double>(); set => Set(value); }
            public double ItemTav { get => Get<double>(); set => Set(value); }
            public double ItemAmount { get => Get<double>(); set => Set(value); }
            public double OtherExpense { get => Get<double>(); set => Set(value); }
            public string ItemUnitPriceLabel { get => Get<string>(); set => Set(value); }
            public string Precision { get => Get<string>(); set => Set(value); }
            public string CommissionTitle { get => Get<string>(); set => Set(value); }
            /// <summary>
            /// ItemStartDate, ItemEndDate, Date and DeadLineDate all read DateTime.MinValue until
            /// they are assigned.
            /// </summary>
            public DateTime ItemStartDate { get => Get<DateTime>(); set => Set(value); }
            public DateTime ItemEndDate { get => Get<DateTime>(); set => Set(value); }
            public string PaymentCondition { get => Get<string>(); set => Set(value); }
            public string Commercial { get => Get<string>(); set => Set(value); }
            public string CommercialEmail { get => Get<string>(); set => Set(value); }
            public string CustomerInvoiceNumber { get => Get<string>(); set => Set(value); }
            /// <summary>
            /// Column of type byte[]; an unset ImageData reads null, and LogoMimeType is a separate
            /// text column that is set independently.
            /// </summary>
            public byte[] ImageData { get => Get<byte[]>(); set => Set(value); }
            public string LogoMimeType { get => Get<string>(); set => Set(value); }
            public string CompanyCity { get => Get<string>(); set => Set(value); }
            public DateTime Date { get => Get<DateTime>(); set => Set(value); }
            public DateTime DeadLineDate { get => Get<DateTime>(); set => Set(value); }
            public string ThirdName { get => Get<string>(); set => Set(value); }
            public string ThirdNumber { get => Get<string>(); set => Set(value); }
            public string ParentThirdName { get => Get<string>(); set => Set(value); }
            public string ParentThirdNumber { get => Get<string>(); set => Set(value); }
            public string ParentThirdAddress { get => Get<string>(); set => Set(value); }
            public string ThirdStatus { get => Get<string>(); set => Set(value); }
            public string PaymentMode { get => Get<string>(); set => Set(value); }
            public string PaymentReference { get => Get<string>(); set => Set(value); }
            /// <summary>
            /// WithoutTaxAmount, TavAmount, TTC, Discount and OtherTaxe are stored as given;
            /// nothing in this class derives one from another or from the Item amounts.
            /// </summary>
            public double WithoutTaxAmount { get => Get<double>(); set => Set(value); }
            public double TavAmount { get => Get<double>(); set => Set(value); }
            public double TTC { get => Get<double>(); set => Set(value); }
            public double Discount { get => Get<double>(); set => Set(value); }
            public double OtherTaxe { get => Get<double>(); set => Set(value); }
            public string ThirdAddress { get => Get<string>(); set => Set(value); }
            public string PriceLetter { get => Get<string>(); set => Set(value); }
            public string CompanyName { get => Get<string>(); set => Set(value); }
            public string CompanyAddress { get => Get<string>(); set => Set(value); }
        }

        public class OrderStateDataTable : ReportTable<OrderStateRow>
        {
            public OrderStateRow NewOrderStateRow() => (OrderStateRow)NewRow();
            public void AddOrderStateRow(OrderStateRow row) => Rows.Add(row);
        }

        /// <summary>
        /// Twelve columns: two dates, three doubles and seven strings; DeliveryDate reads
        /// DateTime.MinValue when it is never set.
        /// </summary>
        public class OrderStateRow : ReportRow
        {
            internal OrderStateRow(DataRowBuilder builder) : base(builder) { }
            public DateTime Date { get => Get<DateTime>(); set => Set(value); }
            public DateTime DeliveryDate { get => Get<DateTime>(); set => Set(value); }
            /// <summary>
            /// Quantity and DeliveredQuantity are independent values; no remainder is computed
            /// here.
            /// </summary>
            public double Quantity { get => Get<double>(); set => Set(value); }
            public double DeliveredQuantity { get => Get<double>(); set => Set(value); }
            public string Number { get => Get<string>(); set => Set(value); }
            public string ThirdName { get => Get<string>(); set => Set(value); }
            public string ThirdNumber { get => Get<string>(); set => Set(value); }
            public string Type { get => Get<string>(); set => Set(value); }
            public double WithoutTaxAmount { get => Get<double>(); set => Set(value); }
            public string ProductNumber { get => Get<string>(); set => Set(value); }
            public string ProductDesignation { get => Get<string>(); set => Set(value); }
            public string Commercial { get => Get<string>(); set => Set(value); }
        }

        public class PayDeadlineDataTable : ReportTable<PayDeadlineRow>
        {
            public PayDeadlineRow NewPayDeadlineRow() => (PayDeadlineRow)NewRow();
            public void AddPayDeadlineRow(PayDeadlineRow row) => Rows.Add(row);
        }

        /// <summary>
        /// 34 columns: fifteen strings, three ints, seven doubles and nine dates.
        /// </summary>
        public class PayDeadlineRow : ReportRow
        {
            internal PayDeadlineRow(DataRowBuilder builder) : base(builder) { }
            public string CompanyName { get => Get<string>(); set => Set(value); }
            public string RaisonSociale { get => Get<string>(); set => Set(value); }
            /// <summary>
            /// IF is a legal C# identifier (only lowercase if is reserved), so the column is named
            /// IF.
            /// </summary>
            public string IF { get => Get<string>(); set => Set(value); }
            public string ICE { get => Get<string>(); set => Set(value); }
            public int Annee { get => Get<int>(); set => Set(value); }
            public double ChiffreAffaire { get => Get<double>(); set => Set(value); }
            public string Periode { get => Get<string>(); set => Set(value); }
            public string NormalActivity { get => Get<string>(); set => Set(value); }
            public string EnCoursPeriod { get => Get<string>(); set => Set(value); }
            public string NumeroFacture { get => Get<string>(); set => Set(value); }
            public DateTime DateEmission { get => Get<DateTime>(); set => Set(value); }
            public string AdresseSiege { get => Get<string>(); set => Set(value); }
            public string RC { get => Get<string>(); set => Set(value); }
            public double MontantTTC { get => Get<double>(); set => Set(value); }
            public double MontantAmende { get => Get<double>(); set => Set(value); }
            public double MontantNonPaye { get => Get<double>(); set => Set(value); }
            public double MontantPayeHorsDelai { get => Get<double>(); set => Set(value); }
            public string ModePaiement { get => Get<string>(); set => Set(value); }
            public string MoisAnnee { get => Get<string>(); set => Set(value); }
            public double MontantApresJugement { get => Get<double>(); set => Set(value); }
            public double MontantObjet { get => Get<double>(); set => Set(value); }
            public string Nature { get => Get<string>(); set => Set(value); }
            public string RefencePaiement { get => Get<string>(); set => Set(value); }
            /// <summary>
            /// The int columns Annee, DelaiFactureSecteur and NombreMoisRetardNonPaye read 0 on a
            /// fresh row.
            /// </summary>
            public int DelaiFactureSecteur { get => Get<int>(); set => Set(value); }
            public int NombreMoisRetardNonPaye { get => Get<int>(); set => Set(value); }
            public DateTime DatePrevueSecteur { get => Get<DateTime>(); set => Set(value); }
            public DateTime DateLivraison { get => Get<DateTime>(); set => Set(value); }
            /// <summary>
            /// DateJugement is a string column, unlike the other date fields. An unset one reads
            /// null rather than DateTime.MinValue, and any text can be stored in it.
            /// </summary>
            public string DateJugement { get => Get<string>(); set => Set(value); }
            public DateTime DatePrevuePaiement { get => Get<DateTime>(); set => Set(value); }
            public DateTime DateConvenuePaiement { get => Get<DateTime>(); set => Set(value); }
            public DateTime DateConstation { get => Get<DateTime>(); set => Set(value); }
            public DateTime DateJugementDefinitif { get => Get<DateTime>(); set => Set(value); }
            public DateTime DatePaiementHorsDelai { get => Get<DateTime>(); set => Set(value); }
            public DateTime DateRecoursJudicaire { get => Get<DateTime>(); set => Set(value); }
        }

        public class PaymentDataTable : ReportTable<PaymentRow>
        {
            public PaymentRow NewPaymentRow() => (PaymentRow)NewRow();
            public void AddPaymentRow(PaymentRow row) => Rows.Add(row);
        }

        /// <summary>
        /// Eleven columns; ItemAmount and ItemPaidAmount are set independently, and no balance is
        /// derived here.
        /// </summary>
        public class PaymentRow : ReportRow
        {
            internal PaymentRow(DataRowBuilder builder) : base(builder) { }
            public string Type { get => Get<string>(); set => Set(value); }
            public DateTime Date { get => Get<DateTime>(); set => Set(value); }
            public string ThirdName { get => Get<string>(); set => Set(value); }
            public string ThirdNumber { get => Get<string>(); set => Set(value); }
            public string ItemNumber { get => Get<string>(); set => Set(value); }
            public double ItemAmount { get => Get<double>(); set => Set(value); }
            public double ItemPaidAmount { get => Get<double>(); set => Set(value); }
            public string Number { get => Get<string>(); set => Set(value); }
            public double Amount { get => Get<double>(); set => Set(value); }
            public string Mode { get => Get<string>(); set => Set(value); }
            /// <summary>
            /// Deadline, like Date, reads DateTime.MinValue until it is assigned.
            /// </summary>
            public DateTime Deadline { get => Get<DateTime>(); set => Set(value); }
        }

        public class ProductMarginDataTable : ReportTable<ProductMarginRow>
        {
            public ProductMarginRow NewProductMarginRow() => (ProductMarginRow)NewRow();
            public void AddProductMarginRow(ProductMarginRow row) => Rows.Add(row);
        }

        /// <summary>
        /// Eight columns. MarginPercent is stored as given: nothing here derives it from Margin and
        /// Amount, so whoever fills the row must compute it.
        /// </summary>
        public class ProductMarginRow : ReportRow
        {
            internal ProductMarginRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// From and To are plain DateTime columns that read DateTime.MinValue when unset.
            /// </summary>
            public DateTime From { get => Get<DateTime>(); set => Set(value); }
            public DateTime To { get => Get<DateTime>(); set => Set(value); }
            public string Number { get => Get<string>(); set => Set(value); }
            public string Designation { get => Get<string>(); set => Set(value); }
            public double Amount { get => Get<double>(); set => Set(value); }
            public double Quantity { get => Get<double>(); set => Set(value); }
            public double Margin { get => Get<double>(); set => Set(value); }
            public double MarginPercent { get => Get<double>(); set => Set(value); }
        }

        public class ProductStaticsDataTable : ReportTable<ProductStaticsRow>
        {
            public ProductStaticsRow NewProductStaticsRow() => (ProductStaticsRow)NewRow();
            public void AddProductStaticsRow(ProductStaticsRow row) => Rows.Add(row);
        }

        /// <summary>
        /// Nine columns. Period is text, so it keeps whatever period format it is given.
        /// </summary>
        public class ProductStaticsRow : ReportRow
        {
            internal ProductStaticsRow(DataRowBuilder builder) : base(builder) { }
            public string Period { get => Get<string>(); set => Set(value); }
            public string ProductNumber { get => Get<string>(); set => Set(value); }
            public string ProductName { get => Get<string>(); set => Set(value); }
            /// <summary>
            /// The Sales and Purchases quantities and their amount columns are each set on their
            /// own, and none is derived from another here.
            /// </summary>
            public double Sales { get => Get<double>(); set => Set(value); }
            public double Purchases { get => Get<double>(); set => Set(value); }
            public double PurchasesWithoutTaxAmount { get => Get<double>(); set => Set(value); }
            public double PurchasesAmount { get => Get<double>(); set => Set(value); }
            public double SalesWithoutTaxAmount { get => Get<double>(); set => Set(value); }
            public double SalesAmount { get => Get<double>(); set => Set(value); }
        }

        public class SalesStateDataTable : ReportTable<SalesStateRow>
        {
            public SalesStateRow NewSalesStateRow() => (SalesStateRow)NewRow();
            public void AddSalesStateRow(SalesStateRow row) => Rows.Add(row);
        }

        /// <summary>
        /// Eighteen columns. Page is an int column that reads 0 when unset, and Exercice is text
        /// rather than a number.
        /// </summary>
        public class SalesStateRow : ReportRow
        {
            internal SalesStateRow(DataRowBuilder builder) : base(builder) { }
            public int Page { get => Get<int>(); set => Set(value); }
            public string Name { get => Get<string>(); set => Set(value); }
            public string TaxIdentifier { get => Get<string>(); set => Set(value); }
            public string ICE { get => Get<string>(); set => Set(value); }
            public string Exercice { get => Get<string>(); set => Set(value); }
            public string ItemName { get => Get<string>(); set => Set(value); }
            public string ItemTaxIdentifier { get => Get<string>(); set => Set(value); }
            public string ItemICE { get => Get<string>(); set => Set(value); }
            /// <summary>
            /// The Item, ItemOld, ItemHave, ItemOldHave and Advance figures come in without-tax and
            /// with-tax pairs, each set separately with no derivation between them.
            /// </summary>
            public double ItemWithoutaxAmount { get => Get<double>(); set => Set(value); }
            public double ItemAmount { get => Get<double>(); set => Set(value); }
            public double ItemOldWithoutaxAmount { get => Get<double>(); set => Set(value); }
            public double ItemOldAmount { get => Get<double>(); set => Set(value); }
            public double ItemHaveWithoutaxAmount { get => Get<double>(); set => Set(value); }
            public double ItemHaveAmount { get => Get<double>(); set => Set(value); }
            public double ItemOldHaveWithoutaxAmount { get => Get<double>(); set => Set(value); }
            public double ItemOldHaveAmount { get => Get<double>(); set => Set(value); }
            public double AdvanceWithoutaxAmount { get => Get<double>(); set => Set(value); }
            public double AdvanceAmount { get => Get<double>(); set => Set(value); }
        }

        public class SituationDataTable : ReportTable<SituationRow>
        {
            public SituationRow NewSituationRow() => (SituationRow)NewRow();
            public void AddSituationRow(SituationRow row) => Rows.Add(row);
        }

        /// <summary>
        /// Fourteen columns. ResidualAmount is stored as given and is not computed from TTC and
        /// AdvanceAmount here.
        /// </summary>
        public class SituationRow : ReportRow
        {
            internal SituationRow(DataRowBuilder builder) : base(builder) { }
            public DateTime Date { get => Get<DateTime>(); set => Set(value); }
            public string ThirdName { get => Get<string>(); set => Set(value); }
            public string ThirdNumber { get => Get<string>(); set => Set(value); }
            public string Number { get => Get<string>(); set => Set(value); }
            public double WithoutTaxAmount { get => Get<double>(); set => Set(value); }
            public double DeductionAmount { get => Get<double>(); set => Set(value); }
            public double TavAmount { get => Get<double>(); set => Set(value); }
            public double TTC { get => Get<double>(); set => Set(value); }
            public string Type { get => Get<string>(); set => Set(value); }
            public double AdvanceAmount { get => Get<double>(); set => Set(value); }
            public double ResidualAmount { get => Get<double>(); set => Set(value); }
            public string ContentType { get => Get<string>(); set => Set(value); }
            public string Commercial { get => Get<string>(); set => Set(value); }
            /// <summary>
            /// Period is text, so it holds whatever label it is given.
            /// </summary>
            public string Period { get => Get<string>(); set => Set(value); }
        }

        public class StockMvtDataTable : ReportTable<StockMvtRow>
        {
            public StockMvtRow NewStockMvtRow() => (StockMvtRow)NewRow();
            public void AddStockMvtRow(StockMvtRow row) => Rows.Add(row);
        }

        /// <summary>
        /// Twelve columns. StockValue is not derived from Stock and Cmup here, because each column
        /// is set independently.
        /// </summary>
        public class StockMvtRow : ReportRow
        {
            internal StockMvtRow(DataRowBuilder builder) : base(builder) { }
            public string ProductNumber { get => Get<string>(); set => Set(value); }
            public string Product { get => Get<string>(); set => Set(value); }
            public string Number { get => Get<string>(); set => Set(value); }
            public double Quantity { get => Get<double>(); set => Set(value); }
            public double Cmup { get => Get<double>(); set => Set(value); }
            public DateTime Date { get => Get<DateTime>(); set => Set(value); }
            public string Reference { get => Get<string>(); set => Set(value); }
            public string Type { get => Get<string>(); set => Set(value); }
            public double Stock { get => Get<double>(); set => Set(value); }
            public string Warehouse { get => Get<string>(); set => Set(value); }
            public double StockValue { get => Get<double>(); set => Set(value); }
            /// <summary>
            /// FilterDates is text, so it holds whatever formatted range it is given rather than
            /// two dates.
            /// </summary>
            public string FilterDates { get => Get<string>(); set => Set(value); }
        }

        public class TradeCommissionDataTable : ReportTable<TradeCommissionRow>
        {
            public TradeCommissionRow NewTradeCommissionRow() => (TradeCommissionRow)NewRow();
            public void AddTradeCommissionRow(TradeCommissionRow row) => Rows.Add(row);
        }

        /// <summary>
        /// Ten columns; InvoiceDate reads DateTime.MinValue and Page reads 0 until they are
        /// assigned.
        /// </summary>
        public class TradeCommissionRow : ReportRow
        {
            internal TradeCommissionRow(DataRowBuilder builder) : base(builder) { }
            public string InvoiceNumber { get => Get<string>(); set => Set(value); }
            public DateTime InvoiceDate { get => Get<DateTime>(); set => Set(value); }
            public string InvoiceCustomerName { get => Get<string>(); set => Set(value); }
            public double InvoiceWithoutTaxAmount { get => Get<double>(); set => Set(value); }
            public int Page { get => Get<int>(); set => Set(value); }
            public string Commercial { get => Get<string>(); set => Set(value); }
            public string CompanyName { get => Get<string>(); set => Set(value); }
            public string Periode { get => Get<string>(); set => Set(value); }
            public string Domaine { get => Get<string>(); set => Set(value); }
            public string Application { get => Get<string>(); set => Set(value); }
        }

    }
}
