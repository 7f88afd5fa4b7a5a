/*
 * Generic page wrapper holding a list of rows of any type plus paging metadata and summed totals.
 */
using System.Collections.Generic;

namespace MiteNia.Gestion.Dal.Dao
{
    public class PaginatedResult<TModel>
    {
        public List<TModel> List { get; set; }
        public PaginationDao Pagination { get; set; }
    }

    public class PaginationDao
    {
        public int Page { get; set; }
        /// <summary>
        /// Size starts at 200 unless a caller sets it; Page, Total and the sums start at zero.
        /// </summary>
        public int Size { get; set; } = 200;
        public int Total { get; set; }

        /// <summary>
        /// These sums carry the same names as the OrderDaoBase totals with a Total prefix.
        /// </summary>
        public double TotalWithoutTaxAmount { get; set; }
        public double TotalTavAmount { get; set; }
        public double TotalTTC { get; set; }
        public double TotalAdvancePayment { get; set; }
        public double TotalDiscount { get; set; }

    }
}
