/*
 * Manages the editable list of indemnity/bonus settings for the active setting profile: it loads
 * them into row view models, tracks additions, edits and removals, and sends them back in one
 * Save. Initialize wires the add and remove commands and starts an async load that fills the
 * collection and the type choices. Each row's PropertyChanged and the collection's
 * CollectionChanged feed the HasChanged flag. Save sends the changed rows and deletes the queued
 * removals by Id, then reloads from the service and rewires the handlers onto the fresh
 * collection.
 */
using System;
using System.Collections.Generic;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.WPF.Paie.Helper;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class SettingIndemnityBonusListViewModel : ViewModelBase
    {
        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public SettingIndemnityBonusViewModel SelectedIndemnityBonus { get; set; }

        /// <summary>
        /// Backing store for SettingsIndemnityBonusList; the constructor creates it empty, so
        /// adding works even before a load completes or when the load returns nothing.
        /// </summary>
        public ObservableCollection<SettingIndemnityBonusViewModel> _settingsIndemnityBonusList { get; set; }

        /// <summary>
        /// Rows removed from the view but not yet deleted on the service; Save sends their Ids and
        /// then clears this list.
        /// </summary>
        public List<SettingIndemnityBonusViewModel> _removedsettingsIndemnityBonusList { get; set; }

        public List<DSelectItem> IndemnitybonusTypesList { get; set; }

        #region properties

        public ObservableCollection<SettingIndemnityBonusViewModel> SettingsIndemnityBonusList
        {
            get
            {
                return _settingsIndemnityBonusList;
            }
            set
            {
                _settingsIndemnityBonusList = value;
                RaisePropertyChanged("SettingsIndemnityBonusList", true);
            }
        }

        #endregion

        #region Initialisation
        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand((obj) => AddItem(obj));
            // Remove is enabled only while a row is selected, so DoRemove relies on
            // SelectedIndemnityBonus being set.
            RemoveCommand = new RelayCommand((obj) => DoRemove(obj), op => SelectedIndemnityBonus != null);
            // Not awaited: LoadDataAsync is async void, so Initialize returns before the data
            // arrives and the view first sees an empty list.
            LoadDataAsync();
            return this;
        }


        private void AddItem(object obj)
        {
            var newbonus = new SettingIndemnityBonusViewModel();
            // Subscribing lets edits to the new row update HasChanged. The Add below also raises
            // CollectionChanged, which sets HasChanged to true once the load has attached that
            // handler.
            newbonus.PropertyChanged += Item_PropertyChanged;
            SettingsIndemnityBonusList.Add(newbonus);
        }

        void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Recomputed across all rows instead of simply set to true, so the list flag follows
            // whatever each row reports.
            HasChanged = (_settingsIndemnityBonusList.Any(a => a.HasChanged));
        }

        private void DoRemove(object obj)
        {
            // Queued before it leaves the visible list, so Save can still delete it by Id.
            _removedsettingsIndemnityBonusList.Add(SelectedIndemnityBonus);
            SettingsIndemnityBonusList.Remove(SelectedIndemnityBonus);
        }
        private async void LoadDataAsync()
        {
            this.IndemnitybonusTypesList = AppHelper.GetIndemnityBonusTypes();

            var itemsList = await AppContext.Current.GetSettingIndemnityBonussAsync(AppContext.Current.SettingProfile.Id);

            // With a null or empty result, the constructor's empty collection is kept.
            if (itemsList != null && itemsList.Count > 0)
            {
                SettingsIndemnityBonusList = new ObservableCollection<SettingIndemnityBonusViewModel>(itemsList.ConvertAll<SettingIndemnityBonusViewModel>(a => new SettingIndemnityBonusViewModel(a)));

                // A new collection and new rows start with no subscriptions, so every loaded row
                // is hooked here.
                SettingsIndemnityBonusList.ToList().ForEach(a => a.PropertyChanged += Item_PropertyChanged);
            }
            // Reset after filling so that loading does not count as an unsaved change. The
            // collection handler is attached only after this, so the initial state starts clean.
            HasChanged = false;

            SettingsIndemnityBonusList.CollectionChanged += SettingsIndemnityBonusList_CollectionChanged;
        }

        private void SettingsIndemnityBonusList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            HasChanged = true;
        }

        public override async Task Save()
        {
            StartLoading();
            try
            {

                // Only rows reporting HasChanged are sent; unchanged rows are skipped.
                var items = _settingsIndemnityBonusList.Where(a => a.HasChanged).ToList();
                if ((items != null && items.Count > 0) || (_removedsettingsIndemnityBonusList != null && _removedsettingsIndemnityBonusList.Any()))
                {
                    // Stamps each changed row with the active profile Id before saving, whatever
                    // ProfileId it held.
                    items.ForEach(a => a.ProfileId = AppContext.Current.SettingProfile.Id);
                    if (items.Count > 0)
                    {
                        await AppContext.Current.SaveSettingIndemnityBonusListAsync(items.ConvertAll<SettingIndemnityBonus>(a => a.SettingIndemnityBonus));
                    }
                    if (_removedsettingsIndemnityBonusList != null && _removedsettingsIndemnityBonusList.Any())
                    {
                        await AppContext.Current.DeleteSettingIndemnityBonusListAsync(_removedsettingsIndemnityBonusList.Select(a => a.Id).ToList());
                        _removedsettingsIndemnityBonusList.Clear();
                    }
                    // The collection is rebuilt from the service so the rows reflect what is now
                    // stored. The handlers are rewired because the new collection and its rows
                    // start unsubscribed.
                    var itemsList = await AppContext.Current.GetSettingIndemnityBonussAsync(AppContext.Current.SettingProfile.Id);
                    SettingsIndemnityBonusList = new ObservableCollection<SettingIndemnityBonusViewModel>(itemsList.ConvertAll<SettingIndemnityBonusViewModel>(a => new SettingIndemnityBonusViewModel(a)));

                    SettingsIndemnityBonusList.ToList().ForEach(a => a.PropertyChanged += Item_PropertyChanged);
                    SettingsIndemnityBonusList.CollectionChanged += SettingsIndemnityBonusList_CollectionChanged;
                }

                // Reset even when nothing was sent.
                HasChanged = false;
            }
            finally
            {
                // Runs even if a service call throws, so the loading state is ended in every case.
                EndLoading();
            }
        }


        #endregion

        public SettingIndemnityBonusListViewModel()
        {
            _settingsIndemnityBonusList = new ObservableCollection<SettingIndemnityBonusViewModel>();
            _removedsettingsIndemnityBonusList = new List<SettingIndemnityBonusViewModel>();
        }
    }
}
