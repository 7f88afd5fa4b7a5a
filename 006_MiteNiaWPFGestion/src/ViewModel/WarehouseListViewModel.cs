/*
 * Backs the warehouse list screen. It loads every warehouse through AppContext.Current into
 * WarehouseViewModel rows with a line-count summary. It also keeps those rows in step with the
 * Added, Updated and Deleted notifications published by the shared Warehouse event dispatcher.
 * Adding and editing open WarehouseViewDialog modally and reload the whole list when it closes,
 * and editing first stores the selected Warehouse in AppContext.Items. Removing asks for
 * confirmation, deletes through the service, and drops the row only when the service reports
 * success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MiteNia.Common.Events;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.Views;

namespace MiteNia.WPF.Gestion.ViewModel
{
    class WarehouseListViewModel : ViewModelBase
    {
        #region***Viewmodel Constructor *** 
                
        public WarehouseListViewModel()
        {
            ItemsList = new ObservableCollection<WarehouseViewModel>();
        }

        #endregion

        #region*** Bindable Members ***

        public RelayCommand EditCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public WarehouseViewModel SelectedItem { get; set; }
        private ObservableCollection<WarehouseViewModel> _itemsList;
        public ObservableCollection<WarehouseViewModel> ItemsList {
            get { return _itemsList; }
            set { _itemsList = value; RaisePropertyChanged(nameof(ItemsList), true); }
        }
        private string _linesSummary;
        public string LinesSummary
        {
            get { return _linesSummary; }
            set { _linesSummary = value; RaisePropertyChanged(nameof(LinesSummary), true); }
        }

        #endregion
        #region ***Initialize Methode ***

        public override object Initialize(Dictionary<string, object> items = null)
        {
            // No feature-right checks here. Add is always enabled, and Edit and Remove need only a
            // selected row.
            AddCommand = new RelayCommand(AddNew);
            EditCommand = new RelayCommand(Edit, op => SelectedItem != null);
            RefreshCommand = new RelayCommand(op => LoadDataAsync());
            RemoveCommand = new RelayCommand(Remove, op => SelectedItem != null);
            LoadDataAsync();
            // Subscribing to the shared dispatcher lets changes published elsewhere update the
            // rows without a full reload.
            SPropertyInstanceManager<EventDispatcher<Warehouse>>.Instance.OnItemChanged += OnItemChanged;
            HasChanged = false;
            return this;
        }

        private void OnItemChanged(object sender, EventArg<Warehouse> e)
        {
            // Events without a model are ignored, as is any action other than the three handled
            // below.
            if (e.Model == null) return;
            switch (e.Action)
            {
                case EventAction.Added:
                    ItemsList.Add(new WarehouseViewModel(e.Model));
                    break;
                case EventAction.Updated:
                    // Matches by Id and swaps the Warehouse inside the existing row instead of
                    // replacing the row. An unknown Id is ignored.
                    var dest = ItemsList.FirstOrDefault(c => c.Id == e.Model.Id);
                    if (dest != null) dest.Warehouse = e.Model;
                    break;
                case EventAction.Deleted:
                    // Only the first row with that Id is removed. Nothing happens if none matches.
                    var toRem = ItemsList.FirstOrDefault(c => c.Id == e.Model.Id);
                    if (toRem != null)
                        ItemsList.Remove(toRem);
                    break;
                default:
                {
                    break;
                }
            }
        }

        private async void Remove(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cet entrepôt ?")) 
                {
                    // A false result means the service refused the delete. The row is kept and an
                    // error alert is shown. No loading state is shown during this call.
                    if (await AppContext.Current.DeleteWarehouseAsync(SelectedItem.Id))
                    {
                        ItemsList.Remove(SelectedItem);
                        Utility.AlerteSuccess("vos informations sont bien enregistrés");
                    }
                    else
                    {
                        Utility.AlerteError(
                            "Cet entrepôt est déjà lié a des produits/mouvements de stock, Impossible du supprimer !!!");
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }

        }
        private void Edit(object obj)
        {
            Utility.Set(AppContext.Items, "electedWarehouse", SelectedItem.Warehouse);
            // Opens the same modal path as adding, which reloads the list after the dialog closes.
            AddNew();
        }
        private void AddNew(object name = null)
        {
            try
            {
                ShowModal();
                new WarehouseViewDialog().ShowDialog();
                LoadDataAsync();
              
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
            }
            HideModal();
        }
        private async void LoadDataAsync()
        {
            StartLoading();
            try
            {
                var datas = await AppContext.Current.GetWarehousesAsync();
                // The collection is replaced as a whole so the setter's notification rebinds the
                // view.
                ItemsList = new ObservableCollection<WarehouseViewModel>(datas.ConvertAll(a => new WarehouseViewModel(a))) ?? new ObservableCollection<WarehouseViewModel>();
                // Example: 1 row gives " 1 ligne", while any other count, including 0, gives
                // "lignes".
                LinesSummary = $" {ItemsList.Count} " + (ItemsList.Count == 1 ? "ligne" : "lignes");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            finally
            {
            // The finally block ends the loading state even when the fetch throws.
            EndLoading();
            }
        }
        #endregion
    }
}
