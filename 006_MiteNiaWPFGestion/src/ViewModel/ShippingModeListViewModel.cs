/*
 * Keeps an editable list of shipping modes in step with the service. Initialize builds the
 * commands and starts LoadDataAsync. LoadDataAsync fetches the modes from AppContext.Current,
 * wraps each in a ShippingModeViewModel and subscribes to its change events. When a row reports a
 * HasChanged change, the list's own HasChanged flag is set and SaveCommand becomes available. Save
 * stores only the changed rows and then reloads. RemoveItem deletes a stored row on the service
 * before removing it from the list.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class ShippingModeListViewModel : ViewModelBase
    {
        #region Command
        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        #endregion
        #region Properties
        public ObservableCollection<ShippingModeViewModel> _modeList;

        public ShippingModeViewModel SelectedItem { get; set; }
        public ObservableCollection<ShippingModeViewModel> ModeList
        {
            get
            {
                return _modeList;
            }
            set
            {
                _modeList = value;
                RaisePropertyChanged("ModeList");
            }
        }
        #endregion
        #region Initializeation
        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand(AddItem);
            // Save is enabled only while HasChanged is set. A row notification sets the flag and
            // the next reload clears it.
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            RemoveCommand = new RelayCommand(RemoveItem, op => SelectedItem != null);
            CancelCommand = new RelayCommand(op => CloseAction());
            // This call is not awaited, so Initialize returns with ModeList still null until the
            // fetch completes, and AddItem handles that null.
            LoadDataAsync() ;
            return this;
        }
        #endregion
        #region Methods
        async private void RemoveItem(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette ligne ?"))
                {

                    // Rows with Id 0 or less exist only in this list and are simply removed. For a
                    // row with Id 12, the service is asked to delete record 12 first.
                    if (SelectedItem.Id>0)
                    {
                        bool result = await AppContext.Current.DeleteShippingModeAsync(SelectedItem.Id);
                        // False means the service refused the delete because the mode is still in
                        // use. The row is kept and the method stops here.
                        if (!result)
                        {
                            Utility.AlerteError("la ligne " + SelectedItem.Name + " est liée à un produit, impossible de la supprimer !!!");
                            return;
                        }
                    }

                    // Removing a row leaves HasChanged as it is, because any stored row has
                    // already been deleted on the service.
                    ModeList.Remove(SelectedItem);
                }

            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }
        /// <summary>
        /// This is the command entry point. It starts the Task-returning overload without waiting
        /// for it, and that overload handles its own errors.
        /// </summary>
        public override void Save(object obj = null)
        {
            Save();
        }
        public async override Task Save()
        {
            try
            {
                // Only rows flagged by HasChanged are sent. ToList fixes that set before the
                // awaited saves, which run one at a time.
                var result = ModeList.Where(a => a.HasChanged).ToList();
                foreach (ShippingModeViewModel t in result)
                {                  
                    await AppContext.Current.SaveShippingModeAsync(t.ShippingMode);
                }
                // The reload rebuilds every row and clears HasChanged. It is not awaited, so the
                // success message may appear before the refreshed list.
                LoadDataAsync();
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }
        private void AddItem(object obj)
        {
            if (ModeList == null)
                ModeList = new ObservableCollection<ShippingModeViewModel>();
            var item = new ShippingModeViewModel();
            // The handler is attached so that edits to a new row enable Save in the same way as
            // edits to loaded rows.
            item.PropertyChanged += OnAPropertyChanged;
            ModeList.Add(item);
        }
        void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property names raised by a row are ignored. Only HasChanged affects the list.
            if (e.PropertyName == "HasChanged")
            {
                HasChanged = true;
            }
        }

        async private void LoadDataAsync()
        {
            try
            {
                StartLoading();
                List<ShippingMode> tList = await AppContext.Current.GetShippingModesAsync();
                // A fresh collection replaces the old one, and the previous rows drop out of
                // ModeList along with their subscriptions.
                ModeList = new ObservableCollection<ShippingModeViewModel>(tList.ConvertAll(a => new ShippingModeViewModel(a)));
                ModeList?.ToList()?.ForEach(item => item.PropertyChanged += OnAPropertyChanged);
                // The flag is cleared after the new rows are wired, so a plain load never enables
                // Save.
                HasChanged = false;
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }
            // This runs after the try/catch, so the loading state ends even when the fetch throws
            // and the error is only logged.
            EndLoading();
        }
        #endregion
    }
}
