/*
 * Dialog window bound to an organizations state view model that is initialized with no arguments
 * and given a close action that shuts this window when called.
 */
using MiteNia.WPF.Paie.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour OrganizationsStateDialog.xaml
    /// </summary>
    public partial class OrganizationsStateDialog : Window
    {
        public OrganizationsStateDialog()
        {
            InitializeComponent();
            this.DataContext = new OrganizationsStateViewModel { CloseAction = () => this.Close() }.Initialize();
        }
    }
}
