/*
 * Holds one extra tax on an invoice; ItemId is nullable, so a row need not point at an item.
 */
using MiteNia.Common;

namespace MiteNia.Gestion.Dal.Dao
{
    public class CustomerInvoiceOtherTaxeDao
    {
        public int Id { get; set; }
        public int? ItemId { get; set; }
        public int InvoiceId { get; set; }
        public int TaxeId { get; set; }
        public double Value { get; set; }
    }
}
