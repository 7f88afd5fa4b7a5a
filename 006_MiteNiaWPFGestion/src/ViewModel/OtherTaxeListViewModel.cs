/*
 * Manages an editable grid of extra tax lines loaded from AppContext.Current. Initialize builds
 * the commands and starts a load that it does not await. Each row's PropertyChanged goes to
 * OnAPropertyChanged, which raises the list's HasChanged flag, and that flag gates SaveCommand.
 * Save sends only rows whose HasChanged is set, one at a time, then reloads. RemoveItem deletes a
 * stored row on the server first and drops it locally only when that succeeds. ItemsList is
 * replaced whole on every load, so handlers are attached again to the fresh rows each time.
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
    public class OtherTaxeListViewModel : ViewModelBase
    {
        #region private members

        public ObservableCollection<OtherTaxeViewModel> _itemsList;        
        public ObservableCollection<DSelectItem> _typeList;
        public List<OtherTaxeViewModel> _removedItemsList;

        #endregion


        #region public Properties

        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public OtherTaxeViewModel SelectedItem { get; set; }
        public ObservableCollection<DSelectItem> TypeList { get => _typeList; set { _typeList = value; RaisePropertyChanged(nameof(TypeList)); } }
        public ObservableCollection<OtherTaxeViewModel> ItemsList { get => _itemsList; set { _itemsList = value; RaisePropertyChanged(nameof(ItemsList)); } }

        #endregion

        #region Override Methos

        /// <summary>
        /// LoadDataAsync is async void, so this returns before the rows arrive; AddItem copes with
        /// a still-null ItemsList during that window.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items = null)
        {
            AddCommand = new RelayCommand(AddItem);
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            RemoveCommand = new RelayCommand(RemoveItem, op => SelectedItem != null);
            CancelCommand = new RelayCommand(op => CloseAction());
            LoadDataAsync();

            return this;
        }

        #endregion

        #region private methods


        private async void RemoveItem(object obj)
        {
            try
            {
                // Nothing happens unless the user confirms; RemoveCommand's guard keeps
                // SelectedItem non-null here.
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette ligne ?", false))
                {
                    // Rows with an Id of 0 or less exist only in the grid, so they are removed
                    // without a server call.
                    if (SelectedItem.Id > 0)
                    {
                        // A false result means the server refused the delete because the line is
                        // still used by an invoice; the line then stays in the list.
                        if (!await AppContext.Current.DeleteOtherTaxeAsync(SelectedItem.Id))
                        {
                            Utility.AlerteError("la ligne " + SelectedItem.Name + " est liée à un produit, impossible de la supprimer !!!", false);
                            return;
                        }
                    }

                    // Removing a row does not set HasChanged, so a removal alone does not enable
                    // SaveCommand.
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
        /// Starts the Task overload without awaiting it; that overload catches and reports its own
        /// errors.
        /// </summary>
        public override void Save(object obj = null) => Save();

        public override async Task Save()
        {
            try
            {
                // Rows are saved one after another; if one save throws, earlier rows stay saved,
                // later ones are skipped and no reload happens.
                foreach (OtherTaxeViewModel item in ItemsList.Where(a => a.HasChanged))
                {
                    await AppContext.Current.SaveOtherTaxeAsync(item.OtherTaxe);
                }

                // Not awaited, so the success message can show before the grid is refreshed.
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
            ItemsList = ItemsList ?? new ObservableCollection<OtherTaxeViewModel>();
            OtherTaxeViewModel newItem = new OtherTaxeViewModel();
            newItem.PropertyChanged += OnAPropertyChanged;
            ItemsList.Add(newItem);
            
        }

        private void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a notification named "HasChanged" marks the list dirty; edits raising other
            // property names are ignored here.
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
                List<MiteNia.Gestion.Service.Data.OtherTaxe> tList = await AppContext.Current.GetOtherTaxesAsync();

                ItemsList = new ObservableCollection<OtherTaxeViewModel>(tList.ConvertAll(a => new OtherTaxeViewModel(a)));
                ItemsList?.ToList()?.ForEach(item => item.PropertyChanged += OnAPropertyChanged);
                // Values 0 and 1 line up with the int Type property on each row, which casts them
                // to TaxeTypeEnum.
                TypeList = new ObservableCollection<DSelectItem>()
                {
                    new DSelectItem(){ Value=0,Text="Taux"},
                    new DSelectItem(){ Value=1,Text="Montant"}
                };

                // Reset last, after the handlers are attached, so a fresh load leaves SaveCommand
                // disabled.
                HasChanged = false;
            }
            catch (Exception ex)
            {
                // Load failures are only logged; no message is shown, and EndLoading below still
                // runs.
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }

            EndLoading();
        }

        #endregion

    }
}
