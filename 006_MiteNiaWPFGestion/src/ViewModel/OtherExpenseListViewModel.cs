/*
 * Manages an editable list of other-expense rows, each wrapped in an OtherExpenseViewModel.
 * Initialize builds the four commands and starts LoadDataAsync. LoadDataAsync fetches taxes and
 * expenses from AppContext.Current, subscribes to each row's PropertyChanged, fills two fixed
 * choice lists and then clears HasChanged. A row notifying HasChanged sets the list's own
 * HasChanged, which enables SaveCommand. Save sends each changed row to the service and reloads
 * everything, while RemoveItem deletes stored rows on the service before dropping them from the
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
using System.Windows;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class OtherExpenseListViewModel : ViewModelBase
    {
        #region Properties

        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public OtherExpenseViewModel SelectedItem { get; set; }

        #endregion Properties

        #region Variables

        /// <summary>
        /// Backing fields for the properties below; assigning them directly skips
        /// RaisePropertyChanged, so the view only hears about changes made through the properties.
        /// </summary>
        public ObservableCollection<OtherExpenseViewModel> _itemsList;
        public ObservableCollection<DSelectItem> _typeList;
        public ObservableCollection<TavTaxViewModel> _tavList;
        public ObservableCollection<DSelectItem> _actionList;
        public List<OtherExpenseViewModel> _removedItemsList;

        public ObservableCollection<DSelectItem> TypeList
        {
            get { return _typeList; }
            set
            {
                _typeList = value;
                RaisePropertyChanged(nameof(TypeList));
            }
        }

        public ObservableCollection<TavTaxViewModel> TavList
        {
            get { return _tavList; }
            set
            {
                _tavList = value;
                RaisePropertyChanged(nameof(TavList));
            }
        }

        public ObservableCollection<DSelectItem> ActionList
        {
            get { return _actionList; }
            set
            {
                _actionList = value;
                RaisePropertyChanged(nameof(ActionList));
            }
        }

        public ObservableCollection<OtherExpenseViewModel> ItemsList
        {
            get { return _itemsList; }
            set
            {
                _itemsList = value;
                RaisePropertyChanged(nameof(ItemsList));
            }
        }
        #endregion

        #region Methods

        public override object Initialize(Dictionary<string, object> items = null)
        {
            AddCommand = new RelayCommand(AddItem);

            // Save is enabled only while HasChanged is true, which OnAPropertyChanged sets and
            // LoadDataAsync clears.
            SaveCommand = new RelayCommand(Save, (op) => HasChanged);

            // Requiring a selection lets RemoveItem read SelectedItem.Id without a null check.
            RemoveCommand = new RelayCommand(RemoveItem, (op) => SelectedItem != null);

            CancelCommand = new RelayCommand((op) => CloseAction());

            // LoadDataAsync is async void, so Initialize returns before the lists are filled;
            // ItemsList stays null until the load completes, which is why AddItem guards against
            // null.
            LoadDataAsync();
            return this;
        }

        private async void RemoveItem(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette ligne ?"))
                {
                    // Rows with Id 0 or less have not been stored yet, so they are only dropped
                    // from the list without a service call.
                    if (SelectedItem.Id > 0)
                    {
                        bool result = await AppContext.Current.DeleteOtherExpenseAsync(SelectedItem.Id);
                        // A false result means the service refused the delete; the row stays in
                        // the list and the user is told it is tied to an invoice.
                        if (!result)
                        {
                            Utility.AlerteError("la ligne " + SelectedItem.Name + " est liée à une facture, impossible de la supprimer !!!");
                            return;
                        }
                    }
                    // Removal does not set HasChanged, since a stored row has already been deleted
                    // on the service at this point.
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
        /// Save
        /// </summary>
        public async override void Save(object obj = null)
        {
            // Fire-and-forget entry point for SaveCommand; the Task overload catches and reports
            // its own exceptions.
            await Save();
        }

        public async override Task Save()
        {
            try
            {
                // Rows are saved one awaited call at a time; if one throws, the loop stops in the
                // catch, rows saved before it stay saved, and no reload happens.
                foreach (var item in ItemsList.Where(a => a.HasChanged))
                {
                    await AppContext.Current.SaveOtherExpenseAsync(item.OtherExpense);
                }
                // The reload is not awaited, so the success alert can appear before fresh rows
                // arrive; the reload replaces every row and resets HasChanged.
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
        /// AddItem
        /// </summary>
        /// <param name="obj"></param>
        private void AddItem(object obj)
        {
            ItemsList = ItemsList ?? new ObservableCollection<OtherExpenseViewModel>();
            var other = new OtherExpenseViewModel();
            // New rows get the same handler as loaded rows so their edits enable Save; adding a
            // blank row does not set HasChanged by itself.
            other.PropertyChanged += OnAPropertyChanged;
            ItemsList.Add(other);
        }

        private void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasChanged")
            {
                HasChanged = true;
            }
        }

        /// <summary>
        /// Charge les données depuis le service
        /// </summary>
        private async void LoadDataAsync()
        {
            try
            {
                StartLoading();

                // A null tax result becomes an empty TavList rather than a null one.
                List<TavTaxViewModel> tavList = (await AppContext.Current.GetTavsTaxesAsync())?.ConvertAll(a => new TavTaxViewModel(a));
                TavList = new ObservableCollection<TavTaxViewModel>(tavList ?? new List<TavTaxViewModel>());

                List<OtherExpense> tList = await AppContext.Current.GetOtherExpensesAsync();
                ItemsList = new ObservableCollection<OtherExpenseViewModel>(tList.ConvertAll(a => new OtherExpenseViewModel(a)));
                // Handlers are attached to the freshly built rows; rows from an earlier load are
                // discarded together with the old collection.
                ItemsList?.ToList()?.ForEach(item => item.PropertyChanged += OnAPropertyChanged);

                // Fixed choices for the rate-or-amount type, with int values 0 and 1 matching the
                // int-typed TypeId on each row.
                TypeList = new ObservableCollection<DSelectItem>()
                {
                    new DSelectItem(){Value = 0, Text = "Taux"},
                    new DSelectItem(){Value = 1, Text = "Montant"}
                };

                ActionList = new ObservableCollection<DSelectItem>()
                {
                    new DSelectItem(){Value = 0, Text = "Additionner"},
                    new DSelectItem(){Value = 1, Text = "Soustraire"}
                };
                // Cleared after the lists are rebuilt so the reload itself is not counted as an
                // unsaved edit.
                HasChanged = false;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            // Placed after the catch so the loading state also ends when the load fails.
            EndLoading();
        }
        #endregion
    }
}
