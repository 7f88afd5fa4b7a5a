/*
 * Hosts the warehouse list control, binding it to a WarehouseListViewModel initialized from the
 * shared AppContext.Items.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour WarehouseListView.xaml
    /// </summary>
    public partial class WarehouseListView : UserControl
    {
        public WarehouseListView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so the controls built from the markup already exist.
            this.DataContext = new WarehouseListViewModel().Initialize(AppContext.Items);
        }
    }
}
