/*
 * Edits the list of employee tags in place: rows are loaded into an observable collection, new
 * rows are appended blank, and on save only rows that report a change are sent to the server. Each
 * row's PropertyChanged is hooked to OnAPropertyChanged, which raises this list's HasChanged flag
 * and so enables the save command. After a save the list is reloaded from the server, which
 * replaces every row, hooks the new rows and clears the flag.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.ViewModel
{
    internal class EmployeeTagsListViewModel : ViewModelBase
    {
        #region model

        public ObservableCollection<EmployeeTagViewModel> _itemsList;

        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public EmployeeTagViewModel SelectedItem { get; set; }
        public ObservableCollection<EmployeeTagViewModel> ItemsList { get => _itemsList; set { _itemsList = value; RaisePropertyChanged("ItemsList"); } }

        #endregion model

        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand(AddItem);
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            // Removal needs a selected row, so RemoveItem can read SelectedItem without a null
            // check.
            RemoveCommand = new RelayCommand(RemoveItem, op => SelectedItem != null);
            CancelCommand = new RelayCommand(op => CloseAction());

            LoadDataAsync();

            return this;
        }

        private async void RemoveItem(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette ligne ?"))
                {
                    // A row with an empty Id was added locally and never saved, so it is only
                    // dropped from the list; a stored row is deleted on the server first and stays
                    // in the list if the server refuses.
                    if (SelectedItem.Id != Guid.Empty)
                    {
                        if (!await AppContext.Current.DeleteEmployeeTagAsync(SelectedItem.Id))
                        {
                            Utility.AlerteError("la ligne " + SelectedItem.Name + " est liée à un employée, impossible de la supprimer !!!");
                            return;
                        }
                    }
                    ItemsList.Remove(SelectedItem);
                }
            }
            catch (Exception em)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, em);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
        }

        public override void Save(object obj = null)
        {
            Save();
        }

        public override async Task Save()
        {
            try
            {
                // Rows are saved one at a time in list order; an exception stops the loop, leaving
                // earlier rows saved and later ones not.
                foreach (var item in ItemsList.Where(a => a.HasChanged))
                {
                    await AppContext.Current.SaveEmployeeTagAsync(item.Model);
                }

                LoadDataAsync();
                Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.");
            }
            catch (Exception em)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, em);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
        }

        private void AddItem(object obj)
        {
            // Creates the list when no load has filled it yet.
            ItemsList = ItemsList ?? new ObservableCollection<EmployeeTagViewModel>();
            var newItem = new EmployeeTagViewModel();
            // Hooked so that editing the new row enables saving, as it does for loaded rows.
            newItem.PropertyChanged += OnAPropertyChanged;
            ItemsList.Add(newItem);
        }

        private void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a row's HasChanged notification counts; other property changes on the row leave
            // this list's flag as it is.
            if (e.PropertyName == nameof(HasChanged))
                HasChanged = true;
        }

        private async void LoadDataAsync()
        {
            try
            {
                StartLoading();
                var tList = await AppContext.Current.GetEmployeeTagsAsync();
                this.ItemsList = new ObservableCollection<EmployeeTagViewModel>(tList.ConvertAll(a => new EmployeeTagViewModel(a)));
                // The rows are new objects on every load, so the handler is attached again each
                // time.
                ItemsList?.ToList()?.ForEach(item => item.PropertyChanged += OnAPropertyChanged);

                // Clears the flag so that a freshly loaded list has nothing to save.
                this.HasChanged = false;
            }
            catch (Exception em)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, em);
            }

            EndLoading();
        }
    }
}
