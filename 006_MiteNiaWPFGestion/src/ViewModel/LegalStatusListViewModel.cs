/*
 * Edits the list of legal statuses: Initialize creates the commands and starts loading, and rows
 * can then be added, removed after confirmation, and saved. A HasChanged notification from any row
 * marks the whole list dirty, which enables Save, and the reload after a save clears that flag.
 * Only rows that report HasChanged are sent to the server.
 */
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Log;
using MiteNia.Common.Util;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class LegalStatusListViewModel : ViewModelBase
    {
        #region Attributes
        
        public ObservableCollection<LegalStatusViewModel> _itemList;

        #endregion

        #region Properties

        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public LegalStatusViewModel SelectedItem { get; set; }
        public BankViewModel SelectedBank { get; set; }

        public ObservableCollection<LegalStatusViewModel> ItemsList
        {
            get => _itemList;
            set
            {
                _itemList = value;
                RaisePropertyChanged(nameof(ItemsList));
            }
        }

        #endregion

        #region Methods

        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand(AddItem);
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            CancelCommand = new RelayCommand(op => CloseAction());
            RemoveCommand = new RelayCommand(RemoveItem, op => SelectedItem != null);

            LoadDataAsync();

            return this;
        }

        /// <summary>
        /// The command only runs with a selection. A row with an Id above 0 exists on the server
        /// and is deleted there first; if the server refuses, the row is kept and an error names
        /// it. Rows that were never saved are only dropped locally.
        /// </summary>
        private async void RemoveItem(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette ligne ?"))
                {
                    if (SelectedItem.Id > 0)
                    {
                        if (!await AppContext.Current.DeleteLegalStatusAsync(SelectedItem.Id))
                        {
                            Utility.AlerteError("la ligne " + SelectedItem.Name + " est liée à un Tiers, impossible de la supprimer !!!");
                            return;
                        }
                    }

                    ItemsList.Remove(SelectedItem);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        /// <summary>
        /// Starts the async Save without awaiting it; that method reports its own failures.
        /// </summary>
        public override void Save(object obj = null)
        {
            Save();
        }

        /// <summary>
        /// Saves changed rows one at a time; if one fails, the remaining rows are skipped and no
        /// reload happens. The reload is not awaited, so the success message can appear before the
        /// list refreshes, and the reload resets HasChanged.
        /// </summary>
        public override async Task Save()
        {
            try
            {
                var bankList = ItemsList.Where(a => a.HasChanged).ToList();
                foreach (var item in bankList)
                {
                    await AppContext.Current.SaveLegalStatusAsync(item.LegalStatus);
                }

                LoadDataAsync();

                Utility.AlerteSuccess("vos informations sont bien enregistrés");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        /// <summary>
        /// Creates the list if loading has not filled it yet. Subscribing lets later edits of the
        /// new row mark the list dirty; adding the row does not set HasChanged here.
        /// </summary>
        private void AddItem(object obj)
        {
            ItemsList = ItemsList ?? new ObservableCollection<LegalStatusViewModel>();
            var item = new LegalStatusViewModel();
            item.PropertyChanged += OnAPropertyChanged;

            ItemsList.Add(item);
        }

        /// <summary>
        /// Only ever sets the flag to true; LoadDataAsync is what clears it.
        /// </summary>
        private void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(HasChanged))
            {
                HasChanged = true;
            }
        }

        /// <summary>
        /// Replacing ItemsList discards the old rows and their subscriptions, so a handler is
        /// attached to every new row before HasChanged is cleared. A failed fetch leaves the
        /// previous list and its flag. EndLoading sits after the catch, so loading ends even when
        /// the fetch fails.
        /// </summary>
        private async void LoadDataAsync()
        {
            try
            {
                StartLoading();

                var tList = await AppContext.Current.GetLegalStatusAsync();


                ItemsList = new ObservableCollection<LegalStatusViewModel>(
                        tList.ConvertAll(a => new LegalStatusViewModel(a)));

                ItemsList?.ToList().ForEach(item => item.PropertyChanged += OnAPropertyChanged);

                HasChanged = false;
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
