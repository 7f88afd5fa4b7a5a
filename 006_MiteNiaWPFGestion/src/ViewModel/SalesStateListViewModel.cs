/*
 * Shows sales-state rows for a date range and prints them as a report. Changing StartDate or
 * EndDate, running RefreshCommand, or calling Initialize starts LoadDataAsync. It fetches rows for
 * the current range from AppContext.Current and wraps each row in a SalesStateViewModel. Print
 * passes those same Items to ReportingHelper and opens the report viewer. Loads are not awaited,
 * so several can overlap.
 */
using System;
using System.Collections.Generic;
using MiteNia.Common.WPF;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Gestion.Service;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.Views.Dialog;
using MiteNia.WPF.Gestion.Helper;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class SalesStateListViewModel : ViewModelBase
    {
        private List<SalesStateViewModel> _items;
        private DateTime? _startDate;
        private DateTime? _endDate;
        public SalesStateViewModel SelectedItem;

        public RelayCommand PrintCommand { get; set; }
        public RelayCommand ExportCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }

        public List<SalesStateViewModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RaisePropertyChanged("Items", true);
            }
        }
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                _startDate = value;
                // The field is set before the load starts because LoadDataAsync reads StartDate
                // before its first await; the change notice is raised once the load has begun.
                LoadDataAsync();

                RaisePropertyChanged("StartDate", true);
            }
        }
        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                // Same order as StartDate, so the load started here sees the new end date.
                LoadDataAsync();

                RaisePropertyChanged("EndDate", true);
            }
        }


        #region Interface implementation
        public override object Initialize(Dictionary<string, object> items)
        {
            RefreshCommand = new RelayCommand(op => LoadDataAsync());
            // The dates are written to the fields, not to the properties, so setting the period
            // starts no loads; the single load below covers both dates.
            _startDate = AppContext.Current.Exercice.StartDate;
            _endDate = AppContext.Current.Exercice.EndDate;
            PrintCommand = new RelayCommand(Print);
            

            LoadDataAsync();
            return base.Initialize(items);
        }

        private void Print(object obj)
        {
            try
            {
                AppContext.AppViewModel.StartLoading();
                // The viewer model is stored under this key before the open command runs, and its
                // table is built from the rows now in Items, so the report matches the grid.
                Utility.Set(AppContext.Items, "ReportViewerViewModel", new ReportViewerViewModel
                {
                    Title = "Aperçu - Etat de vente",
                    TypeId = -12,
                    EmbeddedResourceName = "SalesState.rdlc",
                    ReportDataTableList = new List<System.Data.DataTable>
                    {
                        (System.Data.DataTable) ReportingHelper.GetSalesState(this.Items)
                    }

                }
                              );
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            // This sits outside the try, so the loading indicator is cleared after a success and
            // after a caught error alike.
            AppContext.AppViewModel.EndLoading();
        }

        private void AddItem(object obj)
        {
            try
            {
                // The overlay is shown before ShowDialog blocks, and the reload runs only once the
                // dialog has closed.
                ShowModal();

                var mView = new MovementViewDialog();

                mView.ShowDialog();
                LoadDataAsync();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }

            // This sits outside the try, so the overlay is hidden even when the dialog throws.
            HideModal();
        }


        /// <summary>
        /// async void lets property setters start a load, but the caller cannot await it. Errors
        /// are logged and leave the grid empty, so no rows of other dates stay on show.
        /// </summary>
        private async void LoadDataAsync()
        {
            try
            {
                StartLoading();


                // Items is cleared before the fetch is awaited, so the grid shows no rows while
                // loading.
                Items = new List<SalesStateViewModel>();
                // StartDate.Value and EndDate.Value throw if a date has been cleared to null; the
                // catch below logs that instead. A reply for dates changed since is dropped.
                DateTime? start = StartDate, end = EndDate;
                var mItems = await AppContext.Current.GetSalesStatesAsync(start.Value, end.Value);
                if (start == StartDate && end == EndDate)
                    Items = mItems.ConvertAll((a) => new SalesStateViewModel(a));


            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }

            EndLoading();
        }


        #endregion


    }
}
