/*
 * Code-behind for a window whose view model is built from the shared AppContext.Items and given a
 * delegate that closes this window.
 */
using System.Windows;
using MiteNia.WPF.Paie;
using MiteNia.WPF.Paie.ViewModel;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for AccountBalanceDialog.xaml
    /// </summary>
    public partial class AccountBalanceDialog : Window
    {
        public AccountBalanceDialog()
        {
            InitializeComponent();
            DataContext = new AccountBalanceViewModel() { CloseAction = delegate { Close(); } }.Initialize(AppContext.Items);
        }
    }
}
