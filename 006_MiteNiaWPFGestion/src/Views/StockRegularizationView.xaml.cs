/*
 * Hosts the stock regularization control, binding it to a StockRegularizationViewModel initialized
 * from the shared AppContext.Items.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour StockRegularizationView.xaml
    /// </summary>
    public partial class StockRegularizationView : UserControl
    {
        public StockRegularizationView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so the controls built from the markup already exist.
            this.DataContext = new StockRegularizationViewModel().Initialize(AppContext.Items);
        }
    }
}
