/*
 * Edits three company reference lists (departments, functions and banks) for a settings screen.
 * Initialize creates the add and remove commands and starts an asynchronous load from
 * AppContext.Current. The load fills the lists and hooks item and collection events so the
 * screen's HasChanged flag follows edits. Both commands take a string parameter ("Departement",
 * "Function" or "Bank") that picks the list to act on. Save writes back only the changed items and
 * then reloads; Remove asks for confirmation before deleting from the store.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class SettingOtherViewModel : ViewModelBase
    {
        #region WPF

        #region Command

        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        
        #endregion

        #region Propiétés

        private ObservableCollection<DepartementViewModel> _departementsList;
        /// <summary>
        /// The Selected* properties are plain auto-properties that raise no change notification;
        /// CanRemove and Remove read them to find the target row.
        /// </summary>
        public DepartementViewModel SelectedDepartement { get; set; }
        private ObservableCollection<FunctionViewModel> _functionsList;
        public FunctionViewModel SelectedFunction { get; set; }
        private ObservableCollection<BankViewModel> _banksList;
        public BankViewModel SelectedBank { get; set; }

        public ObservableCollection<DepartementViewModel> DepartementsList
        {
            // The getter creates an empty collection on first read, so bindings and the
            // CollectionChanged subscription in LoadDataAsync have a collection even when the
            // store returns nothing. The setter raises PropertyChanged so the view rebinds when a
            // load replaces the whole collection.
            get => _departementsList??(_departementsList = new ObservableCollection<DepartementViewModel>());
            set
            {
                _departementsList = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<FunctionViewModel> FunctionsList
        {
            get => _functionsList??(_functionsList = new ObservableCollection<FunctionViewModel>());
            set
            {
                _functionsList = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<BankViewModel> BanksList
        {
            get => _banksList ?? (_banksList = new ObservableCollection<BankViewModel>());
            set
            {
                _banksList = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Initialize serves as the constructor. LoadDataAsync is async void and is not awaited, so
        /// base.Initialize runs and returns while the lists may still be loading.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand(DoAdd);
            RemoveCommand = new RelayCommand(Remove,CanRemove);
            LoadDataAsync();
            return base.Initialize(items);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The parameter's text picks which selection to test. With "Bank" and no bank selected,
        /// the command is disabled; an unrecognised name always disables it.
        /// </summary>
        private  bool CanRemove(object name)
        {
            switch (name.ToString())
            {
                case "Departement": return SelectedDepartement != null;
                case "Function": return SelectedFunction != null;
                case "Bank": return SelectedBank != null;
                default: return false;
            }
        }
        private async void Remove(object name)
        {
            // The confirmation comes before the switch, so answering no leaves both the store and
            // the lists untouched.
            if (!Utility.AlerteQuestion("Êtes-vous sûr de vouloir supprimer cette ligne ?"))
                return;
            switch (name.ToString())
            {
                case "Departement":

                    // When Id still has its default value, the || short-circuits: the store is not
                    // called and the row is only dropped from the list. Otherwise the row is
                    // removed only if the delete call returns true; a false result shows the error
                    // and keeps the row.
                    if (SelectedDepartement.Id == default || await AppContext.Current.DeleteDepartementAsync(SelectedDepartement.Id))
                        DepartementsList.Remove(SelectedDepartement);
                    else
                        Utility.AlerteError("Impossible de supprimer ce department, parceque est lié à des employés... !!!");
                    break;
                case "Function":

                    if (SelectedFunction.Id == default || await AppContext.Current.DeleteFunctionAsync(SelectedFunction.Id))
                        FunctionsList.Remove(SelectedFunction);
                    else
                        Utility.AlerteError("Impossible de supprimer cette fonction, parceque est lié à des employés... !!!");
                    break;
                case "Bank":
                    // Banks follow the same rule; the message also names companies as possible
                    // links.
                    if (SelectedBank.Id == default || await AppContext.Current.DeleteBankAsync(SelectedBank.Id))
                        BanksList.Remove(SelectedBank);
                    else
                        Utility.AlerteError("Impossible de supprimer cette banque, parceque est lié à des employés/sociétés... !!!");
                    break;
            }

        }

        /// <summary>
        /// The lists are fetched one after another. A null or empty result keeps the current
        /// collection rather than replacing it. Each loaded item's PropertyChanged is hooked, and
        /// any add or remove on a collection sets HasChanged.
        /// </summary>
        private async void LoadDataAsync()
        {

            var dlist = await AppContext.Current.GetDepartementsAsync();
            if (dlist != null && dlist.Count > 0)
                DepartementsList = new ObservableCollection<DepartementViewModel>(dlist.ConvertAll(a => new DepartementViewModel(a)));
            DepartementsList?.ToList().ForEach(a => a.PropertyChanged += OnAPropertyChanged);
            DepartementsList.CollectionChanged += (e, sender) => HasChanged = true;

            var fList = await AppContext.Current.GetFunctionsAsync();
            if (fList != null && fList.Count > 0)
                FunctionsList = new ObservableCollection<FunctionViewModel>(fList.ConvertAll(a => new FunctionViewModel(a)));
            FunctionsList?.ToList().ForEach(a => a.PropertyChanged += OnAPropertyChanged);
            FunctionsList.CollectionChanged += (e, sender) => HasChanged = true;

            var bList = await AppContext.Current.GetBanksAsync();
            if (bList != null && bList.Count > 0)
                BanksList = new ObservableCollection<BankViewModel>(bList.ConvertAll(a => new BankViewModel(a)));
            BanksList?.ToList().ForEach(a => a.PropertyChanged += OnAPropertyChanged);
            BanksList.CollectionChanged += (e, sender) => HasChanged = true;
        }

        /// <summary>
        /// Only items' HasChanged notifications count. The screen flag becomes the OR over all
        /// three lists, so reverting one item clears it only if no item in any list is still
        /// changed.
        /// </summary>
        private void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(HasChanged))
                HasChanged = DepartementsList.Any(a => a.HasChanged) || FunctionsList.Any(a => a.HasChanged) || BanksList.Any(a => a.HasChanged);
        }

        public override async Task Save()
        {
            // EndLoading sits in finally, so the loading state ends even if a save call throws.
            StartLoading();
            try
            {

                var dlist = DepartementsList.Where(a => a.HasChanged).Select(a => a.Departement).ToList();
                if (dlist != null && dlist.Count > 0)
                {
                    // Departments and functions are stamped with the current company's Id and
                    // saved as one batch each.
                    dlist.ForEach(a => a.CompanyId = AppContext.Current.Company.Id);
                    await AppContext.Current.SaveDepartementListAsync(dlist);
                }

                var fList = FunctionsList.Where(a => a.HasChanged).Select(a => a.Function).ToList();
                if (fList != null && fList.Count > 0)
                {
                    fList.ForEach(a => a.CompanyId = AppContext.Current.Company.Id);
                    await AppContext.Current.SaveFunctionListAsync(fList);
                }

                var bList = BanksList.Where(a => a.HasChanged).Select(a => a.Bank).ToList();
                if (bList != null && bList.Count > 0)
                {
                    // Banks are not stamped with the company Id; each one is saved with its own
                    // awaited call, in list order.
                    foreach (var bank in bList)
                    {
                        await AppContext.Current.SaveBankAsync(bank);
                    }
                }

                // The reload is not awaited, so HasChanged is cleared while the fetches may still
                // be running.
                LoadDataAsync();

                HasChanged = false;

            }
            finally
            {
                EndLoading();
            }
        }

        /// <summary>
        /// Appends a blank view model to the list named by the parameter; an unrecognised name adds
        /// nothing. The add raises CollectionChanged, which sets HasChanged through the handler
        /// attached in LoadDataAsync.
        /// </summary>
        private void DoAdd(object name)
        {
            switch (name.ToString())
            {
                case "Departement":
                    DepartementsList.Add(new DepartementViewModel());
                    break;
                case "Function":
                    FunctionsList.Add(new FunctionViewModel());
                    break;
                case "Bank":
                    BanksList.Add(new BankViewModel());
                    break;
            }
        }

        #endregion
    }
}
