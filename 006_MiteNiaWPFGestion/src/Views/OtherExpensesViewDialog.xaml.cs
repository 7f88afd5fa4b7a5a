/*
 * Opens the other-expenses dialog, bound to an OtherExpenseListViewModel that closes the window by
 * invoking CloseAction.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour OtherExpensesViewDialog.xaml
    /// </summary>
    public partial class OtherExpensesViewDialog : Window
    {
        public OtherExpensesViewDialog()
        {
            InitializeComponent();
            // CloseAction is assigned before Initialize, and Initialize's result is what gets
            // bound.
            this.DataContext = new OtherExpenseListViewModel() { CloseAction = new Action(() => Close()) }.Initialize(AppContext.Items);
        }
    }
}
