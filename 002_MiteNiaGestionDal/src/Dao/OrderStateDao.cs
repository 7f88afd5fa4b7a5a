/*
 * Flat report row pairing a document's third party, number and product with its ordered and
 * delivered quantities and its amount without tax. The quantities are int here, unlike the double
 * quantities on item lines.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class OrderStateDao
    {
        public string ThirdName { get; set; }
        public string ThirdNumber { get; set; }
        public string Number { get; set; }
        public string ProductNumber { get; set; }
        public string ProductDesignation { get; set; }
        public DateTime Date { get; set; }
        public DateTime DeliveryDate { get; set; }
        public int Quantity { get; set; }
        public int DeliveredQuantity { get; set; }
        public double WithoutTaxAmount { get; set; }

    }
}
