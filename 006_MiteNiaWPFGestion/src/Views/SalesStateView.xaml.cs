/*
 * Hosts the sales state control, binding it to a SalesStateListViewModel initialized from the
 * shared AppContext.Items.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour SalesStateView.xaml
    /// </summary>
    public partial class SalesStateView : UserControl
    {
        public SalesStateView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so the controls built from the markup already exist.
            this.DataContext = new SalesStateListViewModel().Initialize(AppContext.Items);
        }
    }
}
