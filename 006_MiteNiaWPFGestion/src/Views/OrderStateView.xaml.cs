/*
 * Opens the order state window, bound to an OrderStateViewModel that can close it through
 * CloseAction.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour OrderStateView.xaml
    /// </summary>
    public partial class OrderStateView : Window
    {
        public OrderStateView()
        {
            InitializeComponent();
            // The view model gets this window's Close, then is initialized from AppContext.Items.
            this.DataContext = new OrderStateViewModel() { CloseAction = new Action(() => Close()) }.Initialize(AppContext.Items);
        }
    }
}
