/*
 * Past product line for a customer, shaped like ProductHistoryDao without the quantity or the
 * customer number and name.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class SuggestionDao
    {
        public int ProductId { get; set; }
        public int CustomerId { get; set; }
        public string Designation { get; set; }
        public double WithoutTaxUnitPrice { get; set; }
        public double UnitPrice { get; set; }
        public int OrderId { get; set; }
        public int TavId { get; set; }
        public DateTime Date { get; set; }
    }
}
