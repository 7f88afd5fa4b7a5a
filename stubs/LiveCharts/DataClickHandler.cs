// Stand-in for the LiveCharts package (LiveCharts.dll), which no registry here serves: the handler of a
// chart's DataClick event. Nothing is drawn, so no point is ever clicked.
namespace LiveCharts.Events
{
    public delegate void DataClickHandler(object sender, ChartPoint chartPoint);
}
