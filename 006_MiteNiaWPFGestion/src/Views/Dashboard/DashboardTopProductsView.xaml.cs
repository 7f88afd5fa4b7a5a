/*
 * Pie chart code-behind: clicking a slice pushes it out by 8 and resets every series of that chart
 * to 0, so at most one slice stands out.
 */
using System.Windows.Controls;
using LiveCharts.Wpf;
using LiveCharts;

namespace MiteNia.WPF.Gestion.Views.Dashboard
{
    /// <summary>
    /// Interaction logic for DashboardTopProductsView.xaml
    /// </summary>
    public partial class DashboardTopProductsView : UserControl
    {
        public DashboardTopProductsView()
        {
            InitializeComponent();
        }

        private void Chart_OnDataClick(object sender, ChartPoint chartpoint)
        {
            var chart = (PieChart)chartpoint.ChartView;

            //clear selected slice.
            foreach (PieSeries series in chart.Series)
                series.PushOut = 0;

            var selectedSeries = (PieSeries)chartpoint.SeriesView;
            selectedSeries.PushOut = 8;
        }
    }
}
