/*
 * Backs the dialog that creates or edits a trade commission and its rows. Initialize creates the
 * commands and calls LoadDataAsync, which fills the lookup lists and defaults the type to
 * Permanence. When the list screen has left a commission under "SelectedCommission" in
 * AppContext.Items, LoadDataAsync also fetches that commission from the service and wraps its
 * rows. ItemCommand adds or removes rows, and removed rows that already have an Id are queued in
 * _deletedItems. Save sends the commission with its changed rows, deletes each queued row, then
 * closes the dialog and reports success; on any exception it logs and shows an error instead.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class TradeCommissionViewModel : ViewModelBase
    {
        #region Commands

        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public RelayCommand ItemCommand { get; set; }
        #endregion

        #region Properties

        /// <summary>
        /// Every property under Caracteristiques edits this record in place, and Save sends it as
        /// it stands.
        /// </summary>
        private TradeCommission _tradecommission;

        private ObservableCollection<TradeCommissionItemViewModel> _items;
        private List<DSelectItem> _typesList;
        private List<DSelectItem> _itemsList;
        private TradeCommissionItemViewModel _selectedItem;
        /// <summary>
        /// Holds rows the user removed that already exist on the service side (Id above zero). Save
        /// deletes them one by one after saving the commission. LoadDataAsync creates this list.
        /// </summary>
        private List<TradeCommissionItemViewModel> _deletedItems;
        public TradeCommission TradeCommission
        {
            get
            {
                return _tradecommission;

            }
            set
            {
                _tradecommission = value;
                // The empty property name is the WPF change-notification convention for "all
                // properties", which fits because swapping the record changes every bound value.
                RaisePropertyChanged(string.Empty, !HasChanged);
            }
        }
        public TradeCommissionItemViewModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem), !HasChanged);
            }
        }
        public List<DSelectItem> TypesList
        {
            get
            {
                return _typesList;
            }
            set
            {
                _typesList = value;
                RaisePropertyChanged(nameof(TypesList), !HasChanged);

            }
        }
        public List<DSelectItem> ItemsList
        {
            get
            {
                return _itemsList;
            }
            set
            {
                _itemsList = value;
                RaisePropertyChanged(nameof(ItemsList), !HasChanged);

            }
        }
        public ObservableCollection<TradeCommissionItemViewModel> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                RaisePropertyChanged(nameof(Items), !HasChanged);

            }
        }

        #region Caracteristiques

        public int Id
        {
            get
            {
                return _tradecommission.Id;

            }
            set
            {
                _tradecommission.Id = value;
                RaisePropertyChanged(nameof(Id));

            }
        }
        public string Name
        {
            get
            {
                return _tradecommission.Name;

            }
            set
            {
                _tradecommission.Name = value;
                RaisePropertyChanged(nameof(Name));

            }
        }
        /// <summary>
        /// This is an integer view of Type for select-list bindings.
        /// </summary>
        public int TypeId
        {
            get
            {
                return (int)_tradecommission.TypeId;

            }
            set
            {
                _tradecommission.TypeId = (TradeCommissionTypeEnum)value;
                // These run after the new type is stored, so EditDateEnabled already reflects it.
                // Switching to any type but Period clears both dates; with Period, the dates are
                // reassigned to themselves.
                StartDate = EditDateEnabled ? StartDate : null;
                EndDate = EditDateEnabled ? EndDate : null;
                RaisePropertyChanged(nameof(TypeId));
                // EditDateEnabled is computed, so the date pickers learn of the change only
                // through this explicit notification.
                RaisePropertyChanged(nameof(EditDateEnabled));

            }
        }
        /// <summary>
        /// This is true only for Period. For example, setting TypeId to the Permanence value makes
        /// this false and clears both dates in the TypeId setter.
        /// </summary>
        public bool EditDateEnabled
        {
            get
            {
                return Type == TradeCommissionTypeEnum.Period;
            }
        }
        /// <summary>
        /// This is an enum view of the same field as TypeId. Unlike TypeId's setter, it leaves the
        /// dates untouched.
        /// </summary>
        public TradeCommissionTypeEnum Type
        {
            get
            {
                return _tradecommission.TypeId;

            }
            set
            {
                _tradecommission.TypeId = value;
                RaisePropertyChanged(nameof(TypeId));

            }
        }
        /// <summary>
        /// This is an enum view of the field behind ItemId, and both setters notify under ItemId.
        /// </summary>
        public ItemsEnum Item
        {
            get
            {
                return _tradecommission.ItemId;

            }
            set
            {
                _tradecommission.ItemId = value;
                RaisePropertyChanged(nameof(ItemId));

            }
        }
        public int ItemId
        {
            get
            {
                return (int)_tradecommission.ItemId;

            }
            set
            {
                _tradecommission.ItemId = (ItemsEnum)value;
                RaisePropertyChanged(nameof(ItemId));

            }
        }
        public TradeCommissionBaseEnum BaseId
        {
            get
            {
                return _tradecommission.BaseId;

            }
            set
            {
                _tradecommission.BaseId = value;
                RaisePropertyChanged(nameof(BaseId));

            }
        }
        public DateTime? StartDate
        {
            get
            {
                return _tradecommission.StartDate;

            }
            set
            {
                _tradecommission.StartDate = value;
                RaisePropertyChanged(nameof(StartDate));

            }
        }
        public DateTime? EndDate
        {
            get
            {
                return _tradecommission.EndDate;

            }
            set
            {
                _tradecommission.EndDate = value;
                RaisePropertyChanged(nameof(EndDate));

            }
        }
        public bool IsActivated
        {
            get
            {
                return _tradecommission.IsActivated;

            }
            set
            {
                _tradecommission.IsActivated = value;
                RaisePropertyChanged(nameof(IsActivated));

            }
        }

        /// <summary>
        /// Fixed text, not derived from Type or the dates.
        /// </summary>
        public string Application => "En permanence";



        #endregion

        #endregion

        #region Constructeurs
        /// <summary>
        /// A new commission starts with an empty row collection, so ItemCommand can add rows to it
        /// immediately.
        /// </summary>
        public TradeCommissionViewModel()
        {
            _tradecommission = new TradeCommission();
            Items = new ObservableCollection<TradeCommissionItemViewModel>();
        }

        /// <summary>
        /// Keeps the record by reference. Its rows are wrapped into Items only in LoadDataAsync.
        /// </summary>
        public TradeCommissionViewModel(TradeCommission tradecommission)
        {
            _tradecommission = tradecommission;

        }
        #endregion

        #region Initalize
        public override object Initialize(Dictionary<string, object> items = null)
        {
            // The command parameter chooses the action, so one command serves both the "Add" and
            // "Remove" buttons.
            ItemCommand = new RelayCommand(ItemAction, CanItemAction);

            // Save is enabled only once HasChanged is true, for example after an added row is
            // edited.
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            CancelCommand = new RelayCommand(_ => CloseAction());

            LoadDataAsync();

            return this;
        }
        #endregion

        #region Methodes

        /// <summary>
        /// Only "Remove" needs a selection. Any other parameter, including null or "Add", is always
        /// allowed.
        /// </summary>
        private bool CanItemAction(object action)
        {
            switch (action as string)
            {
                case "Remove":
                    return SelectedItem != null;

                default:
                    return true;


            }

        }

        private void ItemAction(object action)
        {
            // Any parameter other than "Add" falls through to removal.
            if (action as string == "Add")
            {
                var newItem = new TradeCommissionItemViewModel();
                // Any edit to the new row marks the whole commission as changed, which enables
                // SaveCommand.
                newItem.PropertyChanged+= (e, s) => HasChanged = true;

                Items.Add(newItem);
            }
            else
            {
                // A row with Id 0 or less was never saved, so it is only dropped from the list. A
                // saved row with Id 12, for example, is queued and then deleted on Save.
                if(SelectedItem.Id > 0)
                    _deletedItems.Add(SelectedItem);
                Items.Remove(SelectedItem);
                
            }

        }

        public override async void Save(object obj = null)
        {
            try
            {
                StartLoading();

                // Only rows whose own HasChanged is set are sent; unedited rows are left out of
                // the record's Items. If Items is null, the record's Items becomes null.
                _tradecommission.Items = Items?.Where(a => a.HasChanged)?.Select(a => a.TradeCommissionItem)?.ToList();

                // The commission is saved before any deletion runs, so an exception here leaves
                // every queued row undeleted.
                await AppContext.Current.SaveTradeCommissionAsync(_tradecommission);


                // Deletions run one at a time. An exception in any of them stops the loop, skips
                // CloseAction, and shows the error alert.
                if (_deletedItems.Any())
                {
                    foreach (var item in _deletedItems)
                        await AppContext.Current.DeleteTradeCommissionItemAsync(item.Id);
                }

                

                // The dialog closes first and the success alert follows; neither runs if an
                // earlier step throws.
                CloseAction();
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }

            // Runs after success or after a logged error alike.
            EndLoading();
        }

        private async void LoadDataAsync()
        {
            // These lookups are rebuilt each time the dialog loads, independently of the list
            // screen's copies.
            ItemsList = AppHelper.GetTradeItems();
            TypesList = AppHelper.GetTradeTypes();
            // Sets the default for a new commission; loading an existing one below overwrites it.
            Type = TradeCommissionTypeEnum.Permanence;

            // The queue is reset on each load, so rows queued earlier are not deleted by a later
            // save.
            _deletedItems = new List<TradeCommissionItemViewModel>();

            if (Utility.Existe(AppContext.Items,"SelectedCommission"))
            {
                var commission = Utility.Get<TradeCommission>(AppContext.Items,"SelectedCommission");
                // Fetches a fresh copy of the commission by its Id. If the service returns
                // nothing, the copy handed over by the list screen is used instead.
                var cmmission = await AppContext.Current.GetTradeCommissionsAsync(commission.Id, true);

                TradeCommission = cmmission.FirstOrDefault() ?? commission;

                // Each stored row is wrapped by reference. These wrappers get no PropertyChanged
                // handler, so editing an existing row does not set the commission's HasChanged.
                Items = new ObservableCollection<TradeCommissionItemViewModel>(_tradecommission.Items.ConvertAll(a => new TradeCommissionItemViewModel(a)) ?? new List<TradeCommissionItemViewModel>());

                // The key is removed after use, so the next Add from the list screen opens an
                // empty form rather than this commission.
                AppContext.Items.Remove("SelectedCommission");
            }


        }
        #endregion
    }

}
