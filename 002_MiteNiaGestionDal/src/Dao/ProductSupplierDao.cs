/*
 * Links one product to one supplier with the supplier's own reference and buying price; Supplier
 * stays null until attached.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class ProductSupplierDao
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int SupplierId { get; set; }
        public string SupplierReference { get; set; }
        public double BuyingPrice { get; set; }
        public SupplierDao Supplier { get; set; }
    }
}
