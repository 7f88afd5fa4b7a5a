/*
 * Shows the movements between From and To as a list that rebuilds itself. Initialize reads the
 * StockMovement right, defaults the period, wires the commands, subscribes to the StockMovement
 * dispatcher and makes a first load; every later dispatch or Refresh repeats the same full query.
 * The commands share SelectedMovement and MovementList: edit and delete act on the selection,
 * while print works on whatever rows the last load left in the list. Reports travel through
 * AppContext.Items: the report model is stored under a key, then the ShowReportViewer command is
 * executed.
 */
using MiteNia.Common.Events;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.Views.Dialog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Stock movements of the current fiscal year over a period: add, open, delete and print them.
    /// </summary>
    public class StockMovementListViewModel : ViewModelBase
    {
        private ObservableCollection<StockMovementViewModel> _movementList;
        private FeatureRight _right = new FeatureRight();

        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }
        public RelayCommand PrintCommand { get; set; }

        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public StockMovementViewModel SelectedMovement { get; set; }
        public ObservableCollection<StockMovementViewModel> MovementList { get => _movementList; set { _movementList = value; RaisePropertyChanged(nameof(MovementList), true); } }

        public override object Initialize(Dictionary<string, object> items = null)
        {
            _right = AppContext.Current.GetFeatureRight("StockMovement");
            // Without an open fiscal year the period falls back to the calendar year of today,
            // e.g. 1 January to 31 December of the current year.
            From = AppContext.Current.Exercice?.StartDate ?? new DateTime(DateTime.Today.Year, 1, 1);
            To = AppContext.Current.Exercice?.EndDate ?? new DateTime(DateTime.Today.Year, 12, 31);
            AddCommand = new RelayCommand(op => OpenDialog(new MovementViewDialog()), op => _right.Edit);
            // The selected movement is stored in AppContext.Items under the selected-movement key
            // before the dialog opens, and the dialog also receives the row itself.
            EditCommand = new RelayCommand(op => { Utility.Set(AppContext.Items, Constant.SelectedStockMovment_key, SelectedMovement.StockMovement); OpenDialog(new MovementViewDialog(SelectedMovement)); }, op => SelectedMovement != null);
            RemoveCommand = new RelayCommand(Remove, op => SelectedMovement != null && _right.Delete);
            RefreshCommand = new RelayCommand(op => LoadDataAsync());
            PrintCommand = new RelayCommand(Print, op => MovementList != null && MovementList.Any() && _right.Print);
            // Any movement dispatched from anywhere, such as the stock count's Save, reloads the
            // whole list with the current From and To.
            SPropertyInstanceManager<EventDispatcher<StockMovement>>.Instance.OnItemChanged += (s, e) => LoadDataAsync();
            LoadDataAsync();
            return this;
        }

        private void OpenDialog(MovementViewDialog dialog)
        {
            // ShowModal and HideModal bracket ShowDialog, which blocks until the dialog closes.
            ShowModal();
            dialog.ShowDialog();
            HideModal();
        }

        private async void Remove(object obj)
        {
            try
            {
                if (!Utility.AlerteQuestion("êtes-vous sûr pour supprimer ce mouvement ?")) return;
                // The row leaves the list only when the server reports success; a false result
                // alerts the user, and an exception is only logged.
                if (await AppContext.Current.DeleteStockMovementAsync(SelectedMovement.Id))
                    MovementList.Remove(SelectedMovement);
                else
                    Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
        }

        private async void LoadDataAsync()
        {
            StartLoading();
            try
            {
                // A null fiscal year id is passed as it is; size int.MaxValue asks for every
                // movement in one page.
                var result = await AppContext.Current.GetStockMovementsAsync(exerciceId: AppContext.Current.Exercice?.Id, from: From, to: To, size: int.MaxValue);
                // Setting the property replaces the collection and raises MovementList, so the
                // grid rebinds.
                MovementList = new ObservableCollection<StockMovementViewModel>(result.List.ConvertAll(a => new StockMovementViewModel(a)));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            // This sits outside the try, so the loading state also ends after a failed load.
            EndLoading();
        }

        private async void Print(object obj)
        {
            try
            {
                StartLoading();
                Utility.Set(AppContext.Items, "ReportViewerViewModel", new ReportViewerViewModel
                {
                    Title = "Aperçu - mouvements de stock",
                    TypeId = -6,
                    EmbeddedResourceName = Constant.StockMvtsStateReport,
                    ReportDataTableList = new List<DataTable> { ReportingHelper.GetCompany(), await MovementList.Select(a => a.StockMovement).ToList().GetStateData(From, To) }
                });
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }
    }
}
