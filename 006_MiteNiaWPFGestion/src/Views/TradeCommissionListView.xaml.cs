/*
 * User control that sets its DataContext to the result of TradeCommissionListViewModel.Initialize.
 * Unlike the dialogs, it is given no close callback.
 */
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour TradeCommissionListView.xaml
    /// </summary>
    public partial class TradeCommissionListView : UserControl
    {
        public TradeCommissionListView()
        {
            InitializeComponent();
            DataContext = new ViewModel.TradeCommissionListViewModel().Initialize();
        }
    }
}
