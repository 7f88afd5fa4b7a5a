/*
 * Window code-behind that sets its DataContext to the result of
 * TradeCommissionViewModel.Initialize, with a CloseAction that closes this window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour TradeCommissionViewDialog.xaml
    /// </summary>
    public partial class TradeCommissionViewDialog : Window
    {
        public TradeCommissionViewDialog()
        {
            InitializeComponent();

            DataContext = new ViewModel.TradeCommissionViewModel
            {
                CloseAction = new Action(() => Close()),
            }.Initialize();
        }
    }
}
