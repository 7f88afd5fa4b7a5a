/*
 * Binds the payment mode dialog to its list view model, initialized from AppContext.Items, with a
 * delegate that closes it.
 */
using MiteNia.WPF.Gestion.ViewModel;
namespace MiteNia.WPF.Gestion.Views
{
    public partial class PaymentModeViewDialog
    {
        public PaymentModeViewDialog()
        {
            InitializeComponent();
            this.DataContext = new PaymentModeListViewModel { CloseAction = () => this.Close() }.Initialize(AppContext.Items);
        }
    }
}
