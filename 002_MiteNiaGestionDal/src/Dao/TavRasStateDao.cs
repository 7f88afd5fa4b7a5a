/*
 * Holds one row read from the TavRas state query: the invoice number, date and amounts, the third
 * party, the payment date and TavRasRate.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class TavRasStateDao
    {
        public string InvoiceNumber { get; set; }
        public DateTime InvoiceDate { get; set; }
        public double InvoiceWithoutTaxAmount { get; set; }
        public double InvoiceTavAmount { get; set; }
        public string ThirdNumber { get; set; }
        public string ThirdName { get; set; }
        public DateTime PaymentDate { get; set; }
        public double TavRasRate { get; set; }
    }
}
