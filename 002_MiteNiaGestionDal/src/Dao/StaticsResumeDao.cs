/*
 * Summary holding one amount without tax per document kind: quotation, order, delivery, receipt,
 * invoice and have, each zero until set.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class StaticsResumeDao
    {
        public double QutationWithoutTaxAmount { get; set; }
        public double OrderWithoutTaxAmount { get; set; }
        public double DeliveryWithoutTaxAmount { get; set; }
        public double ReceiptWithoutTaxAmount { get; set; }
        public double InvoiceWithoutTaxAmount { get; set; }
        public double HaveWithoutTaxAmount { get; set; }
    }
}
