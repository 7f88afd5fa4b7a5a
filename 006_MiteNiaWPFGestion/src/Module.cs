/*
 * Three settable flags for sales, purchases and stock, with no logic.
 */
namespace MiteNia.WPF.Gestion
{
    public class Module
    {
        public bool HasSales { get; set; }
        public bool HasPurchases { get; set; }
        public bool HasStock { get; set; }
    }
}
