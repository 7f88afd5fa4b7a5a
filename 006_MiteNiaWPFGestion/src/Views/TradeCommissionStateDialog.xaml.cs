/*
 * Opens the trade commission state dialog, bound to a TradeCommissionStateViewModel that closes
 * the window by invoking CloseAction.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour TradeCommissionStateDialog.xaml
    /// </summary>
    public partial class TradeCommissionStateDialog : Window
    {
        public TradeCommissionStateDialog()
        {
            InitializeComponent();
            // CloseAction is assigned before Initialize, and Initialize's result is what gets
            // bound.
            this.DataContext = new TradeCommissionStateViewModel() { CloseAction = new Action(() => Close()) }.Initialize(AppContext.Items);
        }
    }
}
