/*
 * Opens the payment state window, bound to a PaymentStateViewModel that can close it through
 * CloseAction.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour PaymentStateView.xaml
    /// </summary>
    public partial class PaymentStateView : Window
    {
        public PaymentStateView()
        {
            InitializeComponent();
            // The view model gets this window's Close, then is initialized from AppContext.Items.
            this.DataContext = new PaymentStateViewModel() { CloseAction = new Action(() => Close()) }.Initialize(AppContext.Items);
        }
    }
}
