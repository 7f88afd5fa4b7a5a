/*
 * Builds a pie chart of the five best-selling products, optionally for one commercial, with each
 * slice labelled by its share of the total. LoadDataAsync fetches the products, replaces the
 * series collection with one pie slice per product, and wraps the work in StartLoading and
 * EndLoading.
 */
using LiveCharts;
using LiveCharts.Wpf;
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel.Dashboard
{
    public class DashboardTopProduct : ViewModelBase
    {
        public Func<ChartPoint, string> PointLabel { get; set; }

        private SeriesCollection _staticsCollection;
        public SeriesCollection StaticsCollection
        {
            get
            {
                return _staticsCollection;
            }
            set
            {
                _staticsCollection = value;
                RaisePropertyChanged("StaticsCollection", true);
            }
        }

        public DashboardTopProduct()
        {
            // Participation is the point's fraction of the whole pie, so {0:P} turns 0.25 into a
            // percentage such as 25.00 %.
            PointLabel = chartPoint => string.Format("{0:P}", chartPoint.Participation);
        }

        public override object Initialize(Dictionary<string, object> items = null)
        {
            return base.Initialize(items);
        }

        public async void LoadDataAsync(int? commercialId)
        {
            StartLoading();
            var products = await AppContext.Current.GetTopProduct(5, commercialId);
            StaticsCollection = new SeriesCollection();
            // A null result leaves an empty collection, so the chart clears instead of keeping the
            // old slices.
            if(products != null)
            {
                foreach (var item in products)
                {
                    StaticsCollection.Add(new PieSeries
                    {
                        Values = new ChartValues<int>(new int[] { item.Quantity }),
                        DataLabels = true,
                        Title = item.Designation,
                        LabelPoint = PointLabel
                    });
                }
            }

            EndLoading();
        }
    }
}
