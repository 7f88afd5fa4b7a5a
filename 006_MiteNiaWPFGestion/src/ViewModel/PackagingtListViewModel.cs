/*
 * Edits the whole packaging list in one grid. Initialize creates the commands and starts an
 * asynchronous load that wraps every stored Packaging in a PackagingViewModel. Each row's
 * PropertyChanged is wired to OnAPropertyChanged, which turns a row-level HasChanged into the
 * list's own HasChanged and so enables SaveCommand. Saving sends only the changed rows and then
 * reloads, which rebuilds the rows and clears the flag. Removing a stored row deletes it on the
 * server before it leaves the collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using MiteNia.Common.Events;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Helper;
using Control = System.Windows.Controls.Control;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class PackagingtListViewModel : ViewModelBase
    {
        public ObservableCollection<PackagingViewModel> _packagingList;

        #region Methods

        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public PackagingViewModel SelectedItem { get; set; }
        public PackagingViewModel SelectedPackaging { get; set; }

        public ObservableCollection<PackagingViewModel> PackagingList
        {
            get { return _packagingList; }
            set
            {
                _packagingList = value;
                RaisePropertyChanged("PackagingList", false);
            }
        }

        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand(AddItem);
            // SaveCommand can run only after a row has reported a change, and RemoveCommand needs
            // a selected row.
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            CancelCommand = new RelayCommand(op => CloseAction.Invoke());
            RemoveCommand = new RelayCommand(RemoveItem, op => SelectedItem != null);
            LoadDataAsync();
            return this;
        }

        /// <summary>
        /// Rows with an Id above 0 exist on the server and are deleted there first; a false answer,
        /// which the message ties to a product link, keeps the row in the grid. Rows with Id 0 were
        /// only added locally and are simply dropped. Declining the question does nothing.
        /// </summary>
        private async void RemoveItem(object obj)
        {
            try
            {
                var result = Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette ligne ?");

                if (result)
                {
                    if (SelectedItem.Id > 0)
                    {
                        var innut = await AppContext.Current.DeletePackagingAsync(SelectedItem.Id);

                        if (!innut)
                        {
                            Utility.AlerteError("la ligne " + SelectedItem.Name + " est liée à un produit, impossible de la supprimer !!!");
                            return;
                        }
                    }
                    PackagingList.Remove(SelectedItem);
                }
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        public override void Save(object obj = null)
        {
            // Starts the asynchronous save without awaiting it; errors are handled inside the Task
            // overload.
            Save();
        }

        public override async Task Save()
        {
            try
            {
                // Rows are saved one after another, each awaited, so a failure stops the loop with
                // later rows unsaved and the catch below shows the error.
                foreach (var packaging in PackagingList.Where(a=>a.HasChanged))
                {
                    await AppContext.Current.SavePackagingAsync(packaging.Packaging);
                }
                // The reload is not awaited, so the success message appears while fresh rows are
                // still being fetched.
                LoadDataAsync();
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        private void AddItem(object obj)
        {
            // The list is still null if the initial load has not finished or has failed.
            PackagingList = PackagingList ?? new ObservableCollection<PackagingViewModel>();
            var packaging = new PackagingViewModel();
            // Subscribing makes later edits to the new row mark the list as changed; adding the
            // row by itself does not.
            packaging.PropertyChanged += OnAPropertyChanged;
            PackagingList.Add(packaging);
        }

        private void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasChanged")
            {
                HasChanged = true;
            }
        }

        private async void LoadDataAsync()
        {
            try
            {
                StartLoading();
                var tList = await AppContext.Current.GetPackagingsAsync();
                PackagingList = new ObservableCollection<PackagingViewModel>(tList.ConvertAll(a => new PackagingViewModel(a)));
                // The new row objects need their handlers wired again, and HasChanged is reset
                // because the rows now match the stored data.
                PackagingList?.ToList()?.ForEach(item => item.PropertyChanged += OnAPropertyChanged);
                HasChanged = false;
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
            }
            // Runs after the catch too, so the loading state ends even when the fetch fails.
            EndLoading();
        }

        #endregion Methods
    }
}
