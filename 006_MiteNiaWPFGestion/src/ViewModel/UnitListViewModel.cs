/*
 * Keeps an editable list of units in step with the service. Initialize builds the commands and
 * starts LoadDataAsync. LoadDataAsync fetches units from AppContext.Current, wraps each in a
 * UnitViewModel and listens to its change events. A row reporting a HasChanged change sets the
 * list's HasChanged flag, which is the condition that enables SaveCommand. Save stores only the
 * flagged rows and reloads. RemoveItem deletes a stored unit on the service before it leaves the
 * list.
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
    public class UnitListViewModel : ViewModelBase
    {
        #region Command
        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        #endregion
        #region Properties
        public ObservableCollection<UnitViewModel> _unitList;

        public UnitViewModel SelectedItem { get; set; }
        public ObservableCollection<UnitViewModel> UnitList
        {
            get
            {
                return _unitList;
            }
            set
            {
                _unitList = value;
                RaisePropertyChanged("UnitList");
            }
        }
        #endregion
        #region Initializeation
        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand(AddItem);
            // The Save button follows HasChanged, which is set by row notifications and cleared on
            // each reload.
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            CancelCommand = new RelayCommand(op => CloseAction());
            RemoveCommand = new RelayCommand(RemoveItem, op => SelectedItem != null);
            // This is fire-and-forget: UnitList remains null until the units arrive, which is why
            // AddItem creates the collection when needed.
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

                    // A unit with Id 0 or less has not been stored, so it is just removed here. A
                    // unit with Id 3 is deleted on the service first.
                    if (SelectedItem.Id>0)
                    {
                        bool result = await AppContext.Current.DeleteUnitAsync(SelectedItem.Id);
                        // A false result means the service refused to delete a unit that is still
                        // in use. The unit stays listed.
                        if (!result)
                        {
                            Utility.AlerteError("la ligne " + SelectedItem.Name + " est liée à un produit, impossible de la supprimer !!!");
                            return;
                        }
                    }

                    // HasChanged is not set by a removal, since a stored unit is already gone on
                    // the service when this runs.
                    UnitList.Remove(SelectedItem);
                }

            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }
        /// <summary>
        /// This is the command entry point. It calls the Task-returning overload without awaiting
        /// it, and errors are reported inside that overload.
        /// </summary>
        public override void Save(object obj = null)
        {
            Save();
        }
        public async override Task Save()
        {
            try
            {
                // ToList takes the flagged units once. The loop then saves them one at a time,
                // each awaited before the next.
                var result = UnitList.Where(a => a.HasChanged).ToList();
                foreach (UnitViewModel t in result)
                {                  
                    await AppContext.Current.SaveUnitAsync(t.Unit);
                }
                // The reload rebuilds the rows and resets HasChanged. It is not awaited, so the
                // success message can come first.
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
            if (UnitList == null)
                UnitList = new ObservableCollection<UnitViewModel>();
            var item = new UnitViewModel();
            // Without this subscription, edits to a new unit would not enable Save.
            item.PropertyChanged += OnAPropertyChanged;
            UnitList.Add(item);
        }
        void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only HasChanged notifications are acted on. Other property changes from a unit are
            // ignored.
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
                List<Unit> tList = await AppContext.Current.GetUnitsAsync();
                // The old collection is replaced entirely, so earlier rows and their handlers are
                // no longer reached through UnitList.
                UnitList = new ObservableCollection<UnitViewModel>(tList.ConvertAll(a => new UnitViewModel(a)));
                UnitList?.ToList()?.ForEach(item => item.PropertyChanged += OnAPropertyChanged);
                // The flag is cleared after the rows are wired, so a load on its own never enables
                // Save.
                HasChanged = false;
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }
            // This sits outside the try, so the loading state ends even when fetching fails and
            // the exception is only logged.
            EndLoading();
        }
        #endregion
    }
}
