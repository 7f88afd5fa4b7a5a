/*
 * Code-behind for the user window: its view model is built from AppContext.Items and receives a
 * delegate that closes this window.
 */
using System.Windows;
using MiteNia.WPF.Paie;
using MiteNia.WPF.Paie.ViewModel;


namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for UserViewDialog.xaml
    /// </summary>
    public partial class UserViewDialog : Window
    {
        public UserViewDialog()
        {
            InitializeComponent();
            this.DataContext = new UserViewModel() { CloseAction = delegate { this.Close(); } }.Initialize(AppContext.Items);
        }
    }
}
