/*
 * Manages the social organization rows for the current setting profile. Load fetches them by
 * AppContext.Current.SettingProfile.Id and wraps each one in a SettingSocialOrganizationViewModel.
 * Add appends a blank row, and Remove moves the selected row into a pending list; neither reaches
 * the service until Save. Save sends the dirty rows in one batch stamped with the profile Id, then
 * deletes the pending rows by Id. It then reloads the whole list and rewires the row events.
 */
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class SettingSocialOrganizationListViewModel : ViewModelBase
    {
        #region Definitions

        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public SettingSocialOrganizationViewModel SelectedSocialOrganization { get; set; }

        /// <summary>
        /// Public backing collection and pending removals; the constructor fills both, so they are
        /// non-null before Initialize or Load runs.
        /// </summary>
        public ObservableCollection<SettingSocialOrganizationViewModel> _settingSocialOrganizationsList { get; set; }
        public List<SettingSocialOrganizationViewModel> _removedSettingSocialOrganizationsList { get; set; }

        #endregion

        #region Properties

        public ObservableCollection<SettingSocialOrganizationViewModel> SettingSocialOrganizationsList
        {
            get => _settingSocialOrganizationsList;
            set
            {
                _settingSocialOrganizationsList = value;

                RaisePropertyChanged(nameof(SettingSocialOrganizationsList), true);
            }
        }

        #endregion

        public SettingSocialOrganizationListViewModel()
        {
            _settingSocialOrganizationsList = new ObservableCollection<SettingSocialOrganizationViewModel>();
            _removedSettingSocialOrganizationsList = new List<SettingSocialOrganizationViewModel>();
        }

        /// <summary>
        /// Returns itself rather than the base result. Load is started without awaiting, so the
        /// list fills later.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            // HasChanged is set by hand here because Load attaches no CollectionChanged handler,
            // so adding a row would not mark the screen otherwise.
            AddCommand = new RelayCommand(op =>
            {
                var social = new SettingSocialOrganizationViewModel();

                social.PropertyChanged += A_PropertyChanged;
                SettingSocialOrganizationsList.Add(social);

                HasChanged = true;
            });

            // Enabled only while a row is selected.
            RemoveCommand = new RelayCommand(DoRemove, op => SelectedSocialOrganization != null);

            Load();

            return this;
        }

        /// <summary>
        /// Keeps the removed row's view model so Save can later delete it by its Id.
        /// </summary>
        private void DoRemove(object obj)
        {
            _removedSettingSocialOrganizationsList.Add(SelectedSocialOrganization);
            SettingSocialOrganizationsList.Remove(SelectedSocialOrganization);
            HasChanged = true;
        }

        private async void Load()
        {
            var list = await AppContext.Current.GetSettingSocialOrganizationsAsync(AppContext.Current.SettingProfile.Id);

            // When the service returns null or an empty list, the empty collection made by the
            // constructor is kept.
            if (list != null && list.Count > 0)
                SettingSocialOrganizationsList = new ObservableCollection<SettingSocialOrganizationViewModel>(list.ConvertAll(a => 
                    new SettingSocialOrganizationViewModel(a)));

            //Events
            SettingSocialOrganizationsList?.ToList().ForEach(a => a.PropertyChanged += A_PropertyChanged);

            HasChanged = false;
        }

        //Save or Update
        public async override Task Save()
        {
            StartLoading();
            try
            {

                // Only rows whose HasChanged is set are sent. Save does nothing but clear the
                // screen flag when there are no such rows and no pending removals.
                var items = SettingSocialOrganizationsList.Where(a=>a.HasChanged).ToList();

                if ((items != null && items.Count > 0) || (_removedSettingSocialOrganizationsList != null && _removedSettingSocialOrganizationsList.Any()))
                {
                    // Every row sent is stamped with the current profile Id, so a new row joins
                    // the profile being edited.
                    items.ForEach(a=>a.ProfileId = AppContext.Current.SettingProfile.Id);
                    if (items.Count > 0)
                        await AppContext.Current.SaveSettingSocialOrganizationListAsync(items.ConvertAll(a => a.SettingSocialOrganization));

                    //if any is removed then
                    if(_removedSettingSocialOrganizationsList!=null && _removedSettingSocialOrganizationsList.Any())
                    {
                        // Deletions are sent whenever rows were removed, even if no other row changed.
                        await AppContext.Current.DeleteSettingSocialOrganizationListAsync(_removedSettingSocialOrganizationsList.Select(a => a.Id).ToList());
                        _removedSettingSocialOrganizationsList.Clear();
                    }

                    // The reload replaces the collection, so rows are rebuilt from the service's
                    // state. The setter raises the notification, and fresh row handlers are
                    // attached below.
                    var list = await AppContext.Current.GetSettingSocialOrganizationsAsync(AppContext.Current.SettingProfile.Id);

                    SettingSocialOrganizationsList = new ObservableCollection<SettingSocialOrganizationViewModel>(list.ConvertAll(a =>
                        new SettingSocialOrganizationViewModel(a)));

                    //Events
                    SettingSocialOrganizationsList?.ToList().ForEach(a => a.PropertyChanged += A_PropertyChanged);
                    // This CollectionChanged handler exists only on collections built by Save.
                    SettingSocialOrganizationsList.CollectionChanged += (e, s) => HasChanged = true;
                }

                HasChanged = false;
            }
            finally
            {
                EndLoading();
            }
        }

        /// <summary>
        /// Recomputes the screen flag from the rows alone; pending removals are not counted here.
        /// </summary>
        private void A_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "HasChanged")
            {
                HasChanged = SettingSocialOrganizationsList.Any(a => a.HasChanged);
            }
        }
    }
}
