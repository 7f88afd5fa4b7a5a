/*
 * Loads this dashboard view from its XAML through InitializeComponent and adds no behaviour in
 * code.
 */
using LiveCharts;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views.Dashboard
{
    /// <summary>
    /// Interaction logic for DashboardQuotationStaticsView.xaml
    /// </summary>
    public partial class DashboardQuotationStaticsView : UserControl
    {
        public DashboardQuotationStaticsView()
        {
            InitializeComponent();
        }
    }
}
