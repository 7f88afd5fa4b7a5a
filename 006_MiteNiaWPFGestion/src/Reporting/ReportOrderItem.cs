/*
 * Plain data holder for one order line in a report, carrying quantity, unit prices and amounts
 * with and without tax, tax and discount figures, and the related Product.
 */
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.Reporting
{
    internal class ReportOrderItem
    {
        public int Id { get; set; }
        public string Reference { get; set; }
        public int ProductId { get; set; }
        public double Quantity { get; set; }
        public double WithoutTaxUnitPrice { get; set; }
        public double UnitPrice { get; set; }
        public double WithoutTaxAmount { get; set; }
        public double Amount { get; set; }
        /// <summary>
        /// Nullable, so a line can carry no Tav reference at all.
        /// </summary>
        public int? TavId { get; set; }
        public double TavAmount { get; set; }
        public double Discount { get; set; }
        public double DiscountAmount { get; set; }
        public Product Product { get; set; }
    }
}
