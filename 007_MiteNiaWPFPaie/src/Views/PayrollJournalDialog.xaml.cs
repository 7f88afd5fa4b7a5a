/*
 * Dialog window whose payroll journal view model receives an export flag, false by default, and a
 * close action that shuts this window when the view model calls it.
 */
using MiteNia.WPF.Paie.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour PayrollJournalDialog.xaml
    /// </summary>
    public partial class PayrollJournalDialog : Window
    {
        public PayrollJournalDialog(bool export=false)
        {
            InitializeComponent();
            this.DataContext = new PayrollJournalViewModel(export) { CloseAction = () => this.Close() }.Initialize();
        }
    }
}
