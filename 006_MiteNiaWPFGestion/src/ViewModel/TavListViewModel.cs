/*
 * Edits the list of TavTax rates in the same way as the other tax list. Initialize builds the
 * commands and starts a load that it does not await. Row PropertyChanged events named "HasChanged"
 * set the list's HasChanged flag, which enables SaveCommand. Save sends changed rows one by one
 * and then reloads, and RemoveItem asks the server before dropping a stored row. Unlike the other
 * list, it has no type choices to load.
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

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class TavListViewModel : ViewModelBase
    {
        #region private members

        public ObservableCollection<TavTaxViewModel> _itemsList;
        public List<TavTaxViewModel> _removedItemsList;

        #endregion


        #region public Properties

        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public TavTaxViewModel SelectedItem { get; set; }
        public ObservableCollection<TavTaxViewModel> ItemsList { get => _itemsList; set { _itemsList = value; RaisePropertyChanged(nameof(ItemsList)); } }

        #endregion

        #region Override Methos

        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand(AddItem);
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            RemoveCommand = new RelayCommand(RemoveItem, op => SelectedItem != null);
            CancelCommand = new RelayCommand(op => CloseAction());
            // Not awaited, so the grid is empty until the server answers, and AddItem creates
            // ItemsList if it is still null.
            LoadDataAsync();

            return this;
        }

        #endregion

        #region private methods


        private async void RemoveItem(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette ligne ?", false))
                {
                    // Ids of 0 or less are rows never saved, so they are removed from the grid
                    // only.
                    if (SelectedItem.Id > 0)
                    {
                        // False means the server refused; the row stays and the user is told it is
                        // linked to a product.
                        if (!await AppContext.Current.DeleteTavTaxAsync(SelectedItem.Id))
                        {
                            Utility.AlerteError("la ligne " + SelectedItem.Name + " est liée à un produit, impossible de la supprimer !!!", false);
                            return;
                        }
                    }

                    ItemsList.Remove(SelectedItem);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!", false);
            }
        }

        /// <summary>
        /// Discards the Task; the awaited overload handles its own exceptions.
        /// </summary>
        public override void Save(object obj = null) => Save();

        public override async Task Save()
        {
            try
            {
                // Rows are saved in sequence; an exception stops the loop with earlier rows
                // already stored and skips the reload.
                foreach (TavTaxViewModel item in ItemsList.Where(a => a.HasChanged))
                {
                    await AppContext.Current.SaveTavTaxAsync(item.TavTax);
                }

                // async void, so the success alert does not wait for the refresh.
                LoadDataAsync();

                Utility.AlerteSuccess("vos informations sont bien enregistrés", false);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!", false);
            }

        }

        private void AddItem(object obj)
        {
            ItemsList = ItemsList ?? new ObservableCollection<TavTaxViewModel>();
            TavTaxViewModel newItem = new TavTaxViewModel();
            // A new row is not dirty until it raises "HasChanged" itself.
            newItem.PropertyChanged += OnAPropertyChanged;
            ItemsList.Add(newItem);

        }

        private void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(HasChanged))
            {
                HasChanged = true;
            }
        }

        private async void LoadDataAsync()
        {
            try
            {
                StartLoading();

                

                List<MiteNia.Gestion.Service.Data.TavTax> tList = await AppContext.Current.GetTavsTaxesAsync();

                ItemsList = new ObservableCollection<TavTaxViewModel>(tList.ConvertAll(a => new TavTaxViewModel(a)));
                // Handlers are attached to each freshly built row because the previous ItemsList,
                // with its subscriptions, was replaced above.
                ItemsList?.ToList()?.ForEach(item => item.PropertyChanged += OnAPropertyChanged);

                // Cleared after subscribing, so the freshly loaded state disables SaveCommand.
                HasChanged = false;
            }
            catch (Exception ex)
            {
                // Only logged; EndLoading still runs, and the previous list stays if the failure
                // came before ItemsList was replaced.
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }

            EndLoading();
        }

        #endregion

    }
}
