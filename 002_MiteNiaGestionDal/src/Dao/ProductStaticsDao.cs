/*
 * Monthly report row for one product. It holds the Month label with its From and To bounds, then
 * matching sales and purchases figures.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class ProductStaticsDao
    {
        public int ProductId { get; set; }
        public string Month { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        /// <summary>
        /// Sales and Purchases sit apart from the four amount breakdowns on each side, and this
        /// class does not tie them together.
        /// </summary>
        public double Sales { get; set; }
        public double Purchases { get; set; }
        public double SalesWithoutTaxAmount { get; set; }
        public double SalesAmount { get; set; }
        public double SalesDiscountAmount { get; set; }
        public double SalesTavAmount { get; set; }

        /// <summary>
        /// The purchases block mirrors the four sales amounts above, field for field.
        /// </summary>
        public double PurchasesWithoutTaxAmount { get; set; }
        public double PurchasesAmount { get; set; }
        public double PurchasesDiscountAmount { get; set; }
        public double PurchasesTavAmount { get; set; }
    }
}
