/*
 * Turns a Dashboard's monthly turnover list into a line chart with two series, sales and
 * purchases, plus matching month labels and a value formatter. The caller passes an already-loaded
 * Dashboard to LoadDataStaticsAsync. That method replaces the whole series collection, so each
 * call redraws the chart rather than adding to it. Both series and the labels come from the same
 * list in the same order, so point i of each line matches label i.
 */
using LiveCharts;
using LiveCharts.Wpf;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System;
using System.Linq;

namespace MiteNia.WPF.Gestion.ViewModel.Dashboard
{
    public class DashBoardStaticsViewModel : ViewModelBase
    {
        private SeriesCollection _staticsCollection;
        public Func<double, string> Formatter { get; set; }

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

        public void LoadDataStaticsAsync(global::MiteNia.Gestion.Service.Data.Dashboard dashboard)
        {

            StaticsCollection = new SeriesCollection{
                new LineSeries {
                    // Each entry adds its SalesAmount as one point, and an empty list gives an
                    // empty line.
                    Values = new ChartValues<double>(dashboard.TurnoverEvolutionList.Select(a => new { Result = a.SalesAmount }).Select(a => a.Result)),
                    DataLabels = true,
                    Title = "Ventes"
                },
                new LineSeries
                {
                    Values = new ChartValues<double>(dashboard.TurnoverEvolutionList.Select(a => new { Result = a.PurchasesAmount }).Select(a => a.Result)),
                    DataLabels = true,
                    Title = "Achats"
                }
             };

            Chartlables = dashboard.TurnoverEvolutionList.Select(a => new { Result = a.Month }).Select(a => a.Result).ToArray();

            // A zero value shows no label. Any other value shows two decimals followed by the
            // currency symbol, and the symbol part is empty when no currency is set.
            Formatter = value => value == 0 ? string.Empty : string.Format("{0:N2} {1}",value,AppContext.Current.Currency?.Symbol);
        }
    }
}
