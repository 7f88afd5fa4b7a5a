using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.Helper;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Purchase document line: a chosen product takes the supplier's buying price.
    /// </summary>
    public abstract class SupplierOrderItemBaseViewModel : OrderItemBaseViewModel
    {
        protected SupplierOrderItemBaseViewModel(OrderItemBase item, int? supplierId, bool initialize = true) : base(item, supplierId, initialize) { }

        protected override Task<double> GetProductPriceAsync(Product product) => product.GetSupplierPrice(_thirdId);
    }
}
