/*
 * Flat row recording one past line of a product for a customer. It holds the customer number and
 * name, designation, quantity, unit prices with and without tax, order key, TavId and date.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class ProductHistoryDao
    {
        public int ProductId { get; set; }
        public int CustomerId { get; set; }
        public string CustomerNumber { get; set; }
        public string CustomerName { get; set; }
        public string Designation { get; set; }
        public double WithoutTaxUnitPrice { get; set; }
        public double Quantity { get; set; }
        public double UnitPrice { get; set; }
        public int OrderId { get; set; }
        public int TavId { get; set; }
        public DateTime Date { get; set; }
    }
}
