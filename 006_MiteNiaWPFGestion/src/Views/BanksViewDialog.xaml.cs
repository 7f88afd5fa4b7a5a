/*
 * Builds the bank list dialog and gives its view model a delegate that closes this window.
 */
using MiteNia.WPF.Gestion.ViewModel;
namespace MiteNia.WPF.Gestion.Views
{
    public partial class BanksViewDialog
    {
        public BanksViewDialog()
        {
            InitializeComponent();
            this.DataContext = new BankListViewModel { CloseAction = () => this.Close() }.Initialize(AppContext.Items);
        }

    }
}
