/*
 * Manages the editable list of third-party families, with each row wrapped in a
 * ThirdPartyFamilyViewModel. Initialize builds the commands and starts loading. Loading fills
 * TypesList with the customer and supplier choices, replaces FamiliesList from AppContext.Current
 * and subscribes to each row's PropertyChanged. Any row that reports HasChanged sets this list's
 * HasChanged, which enables SaveCommand. Save sends only changed rows and then reloads. Removal
 * deletes persisted rows through the service first and keeps the row when the service refuses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MiteNia.Common.Log;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Common.Util;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class ThirdPartyFamilyListViewModel : ViewModelBase
    {

        private ObservableCollection<ThirdPartyFamilyViewModel> _familiesList;


        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }



        #region Properties

        /// <summary>
        /// Backing store for TypesList. Once it is built, LoadDataAsync reuses it instead of
        /// rebuilding it.
        /// </summary>
        private ObservableCollection<DSelectItem> _typesList { get; set; }
        /// <summary>
        /// RemoveItem acts on this item, and RemoveCommand stays disabled while it is null.
        /// </summary>
        public ThirdPartyFamilyViewModel SelectedItem { get; set; }


        public ObservableCollection<DSelectItem> TypesList
        {
            get
            {
                return _typesList;
            }
            set
            {
                _typesList = value;
                RaisePropertyChanged("TypesList");
            }
        }
        public ObservableCollection<ThirdPartyFamilyViewModel> FamiliesList
        {
            get
            {
                return _familiesList;
            }
            set
            {
                _familiesList = value;
                RaisePropertyChanged("FamiliesList", false);
            }
        }
        #endregion

        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand(AddItem);
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            CancelCommand = new RelayCommand((op) => CloseAction());
            RemoveCommand = new RelayCommand(RemoveItem, op => SelectedItem != null);

            LoadDataAsync();

            return this;
        }

        private async void RemoveItem(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette ligne ?"))
                {
                    // Rows with an Id of 0 or less were never persisted, so they are dropped from
                    // the list without a service call.
                    if (SelectedItem.Id > 0)//remove from db
                    {
                        // A false result means the family is still linked to customers or
                        // suppliers, so the row stays in the list.
                        if (await AppContext.Current.DeleteThirdPartyFamilyAsync(SelectedItem.Id) == false)
                        {
                            Utility.AlerteError("la ligne " + SelectedItem.Name + " est liée à des clients/fournisseurs, impossible de la supprimer !!!");
                            return;
                        }
                    }

                    FamiliesList.Remove(SelectedItem);

                }
            }
            catch (Exception exp)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, exp);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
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
                // Rows are saved one at a time in list order. An exception stops the loop, so
                // earlier rows have already been sent and later ones are not.
                foreach (var item in FamiliesList.Where(a => a.HasChanged))
                {
                    await AppContext.Current.SaveThirdPartyFamilyAsync(item.ThirdPartyFamily);
                }

                // Reloading replaces every row view model, which picks up new Ids and clears
                // HasChanged. The call is not awaited, so the success alert can appear before the
                // reload finishes.
                LoadDataAsync();

                Utility.AlerteSuccess("vos informations sont bien enregistrés");
            }
            catch (Exception exp)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, exp);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        private void AddItem(object obj)
        {
            // If loading failed or has not finished yet, FamiliesList may still be null, so it is
            // created here.
            FamiliesList = FamiliesList ?? new ObservableCollection<ThirdPartyFamilyViewModel>();
            var ff = new ThirdPartyFamilyViewModel();
            // New rows default to the customer type.
            ff.Type = ThirdPartyFamilyTypeEnum.CUSTOMER; ;
            // Without this subscription, edits on the new row would not enable SaveCommand.
            ff.PropertyChanged += OnAPropertyChanged;
            FamiliesList.Add(ff);
        }

        private void OnAPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a row's HasChanged notification marks the list as changed; notifications for
            // individual fields are ignored here.
            if (e.PropertyName == "HasChanged")
            {
                base.HasChanged = true;
            }
        }
        private async void LoadDataAsync()
        {
            try
            {
                StartLoading();

                // The list of types is built only on the first load; later reloads keep the same
                // collection.
                TypesList = TypesList ?? new ObservableCollection<DSelectItem> { 
                    new DSelectItem{ Value=(int) ThirdPartyFamilyTypeEnum.CUSTOMER,Text="Client"},
                    new DSelectItem{ Value=(int) ThirdPartyFamilyTypeEnum.SUPPLIER,Text="Fournisseur"},
                };


                List<ThirdPartyFamily> tList = await AppContext.Current.GetThirdPartyFamiliesAsync();

                FamiliesList = new ObservableCollection<ThirdPartyFamilyViewModel>(tList.ConvertAll(a => new ThirdPartyFamilyViewModel(a)));

                // Rows from an earlier load are replaced but not unsubscribed; only the new rows
                // are hooked up here.
                FamiliesList?.ToList()?.ForEach(item => item.PropertyChanged += OnAPropertyChanged);

                // Reset so that a freshly loaded list starts unchanged and SaveCommand is
                // disabled.
                HasChanged = false;
            }
            catch (Exception exp)
            {
                // Load failures are only logged, with no alert, and EndLoading still runs after
                // the catch.
                Logger.TraceLog(LProjectEnum.GESTION_WPF, exp);
            }

            EndLoading();
        }
    }
}
