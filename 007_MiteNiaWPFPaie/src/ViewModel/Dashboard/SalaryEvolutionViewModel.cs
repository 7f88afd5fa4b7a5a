/*
 * Builds a salary evolution chart from statistics fetched once. Three line series (gross salary,
 * social charges and income tax) come from the same statistics sequence, so each point lines up by
 * index with the month labels in Chartlables. StartLoading and EndLoading wrap the fetch, and the
 * finally block makes sure loading ends even after a logged failure.
 */
using LiveCharts;
using LiveCharts.Wpf;
using MiteNia.Common.Log;
using MiteNia.Common.WPF;
using System;
using System.Linq;

namespace MiteNia.WPF.Paie.ViewModel.Dashboard
{
    public class SalaryEvolutionViewModel : ViewModelBase
    {
        private SeriesCollection _staticsCollection;
        private string[] _chartlables;
        public Func<double, string> Formatter { get; set; }
        public SeriesCollection StaticsCollection
        {
            get => _staticsCollection;
            set
            {
                _staticsCollection = value;
                RaisePropertyChanged(() => StaticsCollection);
            }
        }

        public string[] Chartlables
        {
            get => _chartlables;
            set
            {
                _chartlables = value;
                RaisePropertyChanged(() => Chartlables);
            }
        }
        /// <summary>
        /// Async void with no caller to await it. Any exception is logged here instead of reaching
        /// the caller, and the chart keeps its previous series.
        /// </summary>
        public async void LoadDataAsync()
        {
            StartLoading();
            try
            {
                var statics = await AppContext.Current.GetStaticsAsync(null, true);
                StaticsCollection = new SeriesCollection()
                {
                    new LineSeries
                    {
                        Values = new ChartValues<double>(statics.Select(a=> a.GrossSalary)),
                        DataLabels = true,
                        Title= "Salaires bruts"
                    },
                    new LineSeries
                    {
                        Values = new ChartValues<double>(statics.Select(a=>a.SocialCharges)),
                        DataLabels = true,
                        Title= "Charges sociales"
                    },
                    new LineSeries
                    {
                        Values = new ChartValues<double>(statics.Select(a=>a.IncomeTax)),
                        DataLabels = true,
                        Title= "IR"
                    }
                };
                Chartlables = statics.Select(a => a.Month).ToArray();
                Formatter = value => value == 0 ? string.Empty : string.Format("{0:N2} DH", value);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
            finally
            {
                EndLoading();
            }
        }
    }
}
