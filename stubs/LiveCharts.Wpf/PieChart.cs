// Stand-in for the LiveCharts.Wpf package, which no registry here serves: the pie chart as
// MiteNia.WPF.Gestion calls it. A plain WPF control that XAML can place and bind: it holds its series and
// offers the DataClick event; nothing is drawn, so DataClick is never raised.
using System.Windows;
using System.Windows.Controls;
using LiveCharts;
using LiveCharts.Events;

namespace LiveCharts.Wpf
{
    public class PieChart : Control, IChartView
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(
            "Series", typeof(SeriesCollection), typeof(PieChart), new PropertyMetadata(null));

        public SeriesCollection Series
        {
            get { return (SeriesCollection)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

#pragma warning disable CS0067 // never raised: nothing is drawn
        public event DataClickHandler DataClick;
#pragma warning restore CS0067
    }
}
