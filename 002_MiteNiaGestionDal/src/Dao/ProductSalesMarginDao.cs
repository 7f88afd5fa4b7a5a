/*
 * Per-product report row giving number, designation, quantity, amount without tax and Cmup; no
 * margin value itself is stored.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class ProductSalesMarginDao
    {
        public int ProductId { get; set; }
        public string Number { get; set; }
        public string Designation { get; set; }
        public double Quantity { get; set; }
        public double WithoutTaxAmount { get; set; }
        public double Cmup { get; set; }
    }
}
