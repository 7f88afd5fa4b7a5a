using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.Helper;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Sales document line: a chosen product takes the customer's price (family offers).
    /// </summary>
    public abstract class CustomerOrderItemBaseViewModel : OrderItemBaseViewModel
    {
        protected CustomerOrderItemBaseViewModel(OrderItemBase item, int? customerId, bool initialize = true) : base(item, customerId, initialize) { }

        protected override Task<double> GetProductPriceAsync(Product product) => product.GetCustomerPrice(_thirdId, Quantity == 0 ? 1 : Quantity);
    }
}
