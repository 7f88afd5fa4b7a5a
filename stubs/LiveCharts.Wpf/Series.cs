// Stand-in for the LiveCharts.Wpf package, which no registry here serves: only the series types and
// members that MiteNia.WPF.Gestion and MiteNia.WPF.Paie call. A series holds its values and settings;
// nothing is drawn.
using System;
using System.Windows.Media;
using LiveCharts;

namespace LiveCharts.Wpf
{
    public abstract class Series : ISeriesView
    {
        public IChartValues Values { get; set; }

        public bool DataLabels { get; set; }

        public string Title { get; set; }

        public Func<ChartPoint, string> LabelPoint { get; set; }

        public Brush Fill { get; set; }
    }

    public class LineSeries : Series
    {
    }

    public class StackedColumnSeries : Series
    {
    }

    public class PieSeries : Series
    {
        /// <summary>How far the slice stands out of the pie.</summary>
        public double PushOut { get; set; }
    }
}
