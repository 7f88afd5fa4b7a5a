/*
 * Holds one extra expense line on an invoice: its OtherId key, a value and three stored amounts,
 * none of them computed here.
 */
using MiteNia.Common;

namespace MiteNia.Gestion.Dal.Dao
{
    public class CustomerInvoiceOtherExpenseDao
    {
        public int Id { get; set; }
        public int InvoiceId { get; set; }
        public int OtherId { get; set; }
        public double Value { get; set; }
        public double Amount { get; set; }
        public double WithoutTaxAmount { get; set; }
        public double TvaAmount { get; set; }
    }
}
