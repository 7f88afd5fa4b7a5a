/*
 * Binds the shipping mode dialog to its list view model, initialized from AppContext.Items, with a
 * delegate that closes it.
 */
using MiteNia.WPF.Gestion.ViewModel;
namespace MiteNia.WPF.Gestion.Views
{
    public partial class ShippingModeViewDialog
    {
        public ShippingModeViewDialog()
        {
            InitializeComponent();
            this.DataContext = new ShippingModeListViewModel { CloseAction = () => this.Close() }.Initialize(AppContext.Items);
        }
    }
}
