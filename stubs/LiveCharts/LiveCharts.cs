// Stand-in for the LiveCharts package (LiveCharts.dll), which no registry here serves: only the types and
// members that MiteNia.WPF.Gestion and MiteNia.WPF.Paie call. It holds the chart data; nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LiveCharts
{
    /// <summary>A chart, as a point knows it (LiveCharts.Wpf.PieChart is one).</summary>
    public interface IChartView
    {
    }

    /// <summary>A series, as a point knows it (LiveCharts.Wpf's series are).</summary>
    public interface ISeriesView
    {
    }

    /// <summary>The values of a series, whatever their type.</summary>
    public interface IChartValues : IList
    {
    }

    /// <summary>The values of one series.</summary>
    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
        public ChartValues()
        {
        }

        public ChartValues(IEnumerable<T> collection) : base(collection)
        {
        }
    }

    /// <summary>The series a chart shows.</summary>
    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
    }

    /// <summary>One point of a series, as labels and click handlers receive it.</summary>
    public class ChartPoint
    {
        /// <summary>The point's share of the whole (pie slices), 0 to 1.</summary>
        public double Participation { get; set; }

        public IChartView ChartView { get; set; }

        public ISeriesView SeriesView { get; set; }
    }
}
