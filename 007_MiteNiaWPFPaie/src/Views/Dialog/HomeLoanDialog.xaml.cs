/*
 * Dialog window that builds its own EmployeeHomeLoanViewModel, passes the shared AppContext.Items
 * to Initialize, and uses the returned object as its DataContext.
 */
using MiteNia.Common.WPF;
using MiteNia.WPF.Paie.ViewModel;
using System.Windows;

namespace MiteNia.WPF.Paie.Views.Dialog
{
    /// <summary>
    /// Logique d'interaction pour HomeLoanDialog.xaml
    /// </summary>
    public partial class HomeLoanDialog : Window
    {
        public HomeLoanDialog()
        {
            InitializeComponent();

            DataContext = new EmployeeHomeLoanViewModel() { CloseAction = () => this.Close() }.Initialize(AppContext.Items);
            
        }
    }
}
