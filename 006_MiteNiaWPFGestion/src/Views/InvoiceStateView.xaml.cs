/*
 * Opens the invoice state window, bound to an InvoiceStateViewModel that can close it through
 * CloseAction.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour InvoiceStateView.xaml
    /// </summary>
    public partial class InvoiceStateView : Window
    {
        public InvoiceStateView()
        {
            InitializeComponent();
            // The view model gets this window's Close, then is initialized from AppContext.Items.
            this.DataContext = new InvoiceStateViewModel() { CloseAction = new Action(() => Close()) }.Initialize(AppContext.Items);
        }
    }
}
