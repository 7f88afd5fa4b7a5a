/*
 * Keeps an editable list of banks for a WPF screen, loading it from AppContext.Current, letting
 * the user add, remove and save rows, and closing on cancel. Initialize wires the commands and
 * starts the first load. Each row's PropertyChanged is routed to OnAPropertyChanged, so an edit to
 * any row raises this view model's HasChanged flag. That flag enables SaveCommand. Save writes
 * only the changed rows and then reloads, and the reload clears the flag.
 */
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using MiteNia.Common.Log;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class BankListViewModel : ViewModelBase
    {
        public ObservableCollection<BankViewModel> _bankList;
        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public BankViewModel SelectedItem { get; set; }
        public BankViewModel SelectedBank { get; set; }
        public ObservableCollection<BankViewModel> BankList
        {
            get { return _bankList; }
            set
            {
                _bankList = value;
                RaisePropertyChanged("BankList");
            }
        }

        /// <summary>
        /// Save stays disabled until some row reports a change, and Remove stays disabled until a
        /// row is selected. The data load starts without being awaited, so this view model is
        /// returned before the list is filled.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand(AddItem);
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            CancelCommand = new RelayCommand(op => CloseAction());
            RemoveCommand = new RelayCommand(RemoveItem, op => (SelectedItem != null));
            LoadDataAsync();
            return this;
        }

        private async void RemoveItem(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette ligne ?"))
                {
                    // Only rows with a positive Id are deleted through the service. New, unsaved
                    // rows are only dropped from the list.
                    if (SelectedItem.Id > 0)
                    {
                        // When the service returns false, the row is kept and the user is told it
                        // is linked to a Tiers.
                        if (!(await AppContext.Current.DeleteBankAsync(SelectedItem.Id)))
                        {
                            Utility.AlerteError($"la ligne {SelectedItem.Name} est liée à un Tiers, impossible de la supprimer !!!");
                            return;
                        }
                    }

                    BankList.Remove(SelectedItem);
                }

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        public override void Save(object obj = null)
        {
            Save();
        }

        public async override Task Save()
        {
            try
            {
                // Each changed row is saved in turn. If one save throws, the rows after it are not
                // saved.
                foreach (var item in BankList.Where(a => a.HasChanged))
                {
                    await AppContext.Current.SaveBankAsync(item.Bank);
                }
                // The reload is not awaited, so the success alert is shown while the list is still
                // being fetched.
                LoadDataAsync();
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        private void AddItem(object obj)
        {
            BankList = BankList ?? new ObservableCollection<BankViewModel>();
            var item = new BankViewModel();
            // Without this subscription, edits to the new row would never enable Save.
            item.PropertyChanged += OnAPropertyChanged;
            BankList.Add(item);
        }

        void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only sets the flag to true. The flag is reset to false only by a successful reload.
            if (e.PropertyName == "HasChanged")
            {
                HasChanged = true;
            }
        }

        async void LoadDataAsync()
        {
            try
            {
                StartLoading();
                var tList = await AppContext.Current.GetBanksAsync();
                // The old collection is replaced as a whole, so its rows keep their handlers but
                // are no longer shown.
                BankList = new ObservableCollection<BankViewModel>(tList.ConvertAll(a => new BankViewModel(a)));
                BankList?.ToList()?.ForEach(item => item.PropertyChanged += OnAPropertyChanged);
                HasChanged = false;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }

            // Runs after both success and failure. On failure the error is only logged and the
            // previous list stays.
            EndLoading();
        }
    }
}
