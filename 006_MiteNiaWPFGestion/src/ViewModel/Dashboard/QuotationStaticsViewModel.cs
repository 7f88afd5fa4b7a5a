/*
 * Shows quotations per month as stacked columns, splitting each month into transferred and
 * not-transferred counts, optionally for one commercial. LoadDataAsync awaits the statistics, then
 * replaces the series, the labels and the formatter together between StartLoading and EndLoading.
 * Both series and the labels are built from the same result in the same order, so column i stacks
 * the two counts of month i under label i.
 */
using LiveCharts;
using LiveCharts.Wpf;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace MiteNia.WPF.Gestion.ViewModel.Dashboard
{
    public class QuotationStaticsViewModel : ViewModelBase
    {
        #region Properties
        public Func<double, string> Formatter { get; set; }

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


        private string[] _chartlables;

        public string[] Chartlables
        {
            get
            {
                return _chartlables;
            }

            set
            {
                _chartlables = value;
                RaisePropertyChanged("Chartlables", true);
            }
        }

        #endregion

        public override object Initialize(Dictionary<string, object> items = null)
        {
            return base.Initialize(items);
        }

        public async void LoadDataAsync(int? commercialId = null)
        {
            StartLoading();
            var statics = await AppContext.Current.GetQuotationStaticsAsync(commercialId);

            StaticsCollection = new SeriesCollection
            {
                new StackedColumnSeries{
                    // Both series share the month index, so each column's total height is
                    // Transferred plus NotTransferred for that month.
                    Values =  new ChartValues<int>(statics.Select(a => a.Transferred)),
                    DataLabels = true,
                    Title="Transferés",
                    Fill = Brushes.DarkGreen
                },
                new StackedColumnSeries
                {
                     Values =  new ChartValues<int>(statics.Select(a => a.NotTransferred)),
                    DataLabels = true,
                    Title="Non transferés",
                    Fill = Brushes.LightGreen,

                }
             };

            Chartlables = statics.Select(a => a.Month).ToArray();
            // Zero counts get no label, so an empty segment shows no stray 0. Other values print
            // as plain numbers, so 3.0 shows as 3.
            Formatter = value => { return value == 0 ? string.Empty : value.ToString(); };

            EndLoading();
        }
    }
}
