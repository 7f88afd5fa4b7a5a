/*
 * Edits one working-time basis record and its list of holidays for the current profile. Scalar
 * properties read and write straight through to the wrapped SettingBasis model, while holidays
 * live in an observable list of row view models whose HasChanged notifications mark this section
 * dirty through A_PropertyChanged. Rows can be added empty, seeded from a default list while the
 * list is empty, or removed; removed rows are kept aside so Save can delete them by Id after the
 * basis and the remaining rows are written. Initialize wires the commands and starts the unawaited
 * load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class SettingBasisViewModel : ViewModelBase
    {
        #region Private fields
        /// <summary>
        /// Never null: the constructors assign it and LoadDataAsync replaces it only with a loaded
        /// record or a new one, so the pass-through properties can dereference it.
        /// </summary>
        private SettingBasis _settingbasis;
        private ObservableCollection<SettingBasisHolidaysViewModel> _holidaysList;
        /// <summary>
        /// Rows removed from HolidaysList since the last save; created in LoadDataAsync and emptied
        /// by Save once their deletes are sent.
        /// </summary>
        private List<SettingBasisHolidaysViewModel> _removedHolidaysList;
        private List<DSelectItem> _dayHoursList;
        #endregion

        #region Public Propertie
        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand InitCommand { get; set; }
        /// <summary>
        /// Set by the view's selection; RemoveCommand can execute only while it is non-null.
        /// </summary>
        public SettingBasisHolidaysViewModel SelectedHoliday { get; set; }

        public ObservableCollection<SettingBasisHolidaysViewModel> HolidaysList
        {
            get => _holidaysList;
            set
            {
                _holidaysList = value;
                RaisePropertyChanged(nameof(HolidaysList), false);
            }
        }

        public SettingBasis SettingBasis
        {
            get => _settingbasis;
            set
            {
                _settingbasis = value;
                // An empty property name is the WPF convention for all properties changing, so
                // every pass-through property is re-read after a new model is assigned.
                RaisePropertyChanged(string.Empty, true);
            }
        }
        public Guid Id
        {
            get => _settingbasis.Id;
            set
            {
                _settingbasis.Id = value;
                RaisePropertyChanged(nameof(Id), false);
            }
        }
        public Guid ProfileId
        {
            get => _settingbasis.ProfileId;
            set
            {
                _settingbasis.ProfileId = value;
                RaisePropertyChanged(nameof(ProfileId), false);
            }
        }
        public double HoursPerDay
        {
            get => _settingbasis.HoursPerDay;
            set
            {
                _settingbasis.HoursPerDay = value;
                RaisePropertyChanged(nameof(HoursPerDay), false);
            }
        }
        public double DaysPerWeek
        {
            get => _settingbasis.DaysPerWeek;
            set
            {
                _settingbasis.DaysPerWeek = value;
                RaisePropertyChanged(nameof(DaysPerWeek), false);
            }
        }
        public double DaysPerMonths
        {
            get => _settingbasis.DaysPerMonths;
            set
            {
                _settingbasis.DaysPerMonths = value;
                RaisePropertyChanged(nameof(DaysPerMonths), false);
            }
        }
        public int MondayHours
        {
            // The getter casts the model value to int before it reaches the view.
            get => (int)_settingbasis.MondayHours;
            set
            {
                _settingbasis.MondayHours = value;
                RaisePropertyChanged(nameof(MondayHours), false);
            }
        }
        public int TuesdayHours
        {
            get => (int)_settingbasis.TuesdayHours;
            set
            {
                _settingbasis.TuesdayHours = value;
                RaisePropertyChanged(nameof(TuesdayHours), false);
            }
        }
        public int WednesdayHours
        {
            get => (int)_settingbasis.WednesdayHours;
            set
            {
                _settingbasis.WednesdayHours = value;
                RaisePropertyChanged(nameof(WednesdayHours), false);
            }
        }
        public int ThursdayHours
        {
            get => (int)_settingbasis.ThursdayHours;
            set
            {
                _settingbasis.ThursdayHours = value;
                RaisePropertyChanged(nameof(ThursdayHours), false);
            }
        }
        public int FridayHours
        {
            get => (int)_settingbasis.FridayHours;
            set
            {
                _settingbasis.FridayHours = value;
                RaisePropertyChanged(nameof(FridayHours), false);
            }
        }
        public int SaturdayHours
        {
            get => (int)_settingbasis.SaturdayHours;
            set
            {
                _settingbasis.SaturdayHours = value;
                RaisePropertyChanged(nameof(SaturdayHours), false);
            }
        }
        public int SundayHours
        {
            get => (int)_settingbasis.SundayHours;
            set
            {
                _settingbasis.SundayHours = value;
                RaisePropertyChanged(nameof(SundayHours), false);
            }
        }

        public double NumberOfHolidayPeerMounths
        {
            get => _settingbasis.NumberOfHolidayPeerMounths;
            set
            {
                _settingbasis.NumberOfHolidayPeerMounths = value;
                RaisePropertyChanged(nameof(NumberOfHolidayPeerMounths), false);
            }
        }

        public bool IcreaseActivated
        {
            get => _settingbasis.IcreaseActivated;
            set
            {
                _settingbasis.IcreaseActivated = value;
                RaisePropertyChanged(nameof(IcreaseActivated), false);
            }
        }

        public List<DSelectItem> DayHoursList
        {
            get => _dayHoursList;
            set
            {
                _dayHoursList = value;
                RaisePropertyChanged(nameof(DayHoursList), true);
            }
        }

        #endregion

        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand(AddHolidys);
            // RemoveCommand needs a selection; InitCommand needs the list loaded and empty, so
            // default holidays are never appended to existing rows.
            RemoveCommand = new RelayCommand(RemoveHolidays, op => SelectedHoliday != null);
            InitCommand = new RelayCommand(Init, op => HolidaysList != null && !HolidaysList.Any());

            LoadDataAsync();
            return this;
        }

        private async void Init(object obj)
        {
            // Each default holiday is wrapped in a new row view model and subscribed like loaded
            // rows, so later edits mark the section dirty; adding them does not itself set
            // HasChanged.
            var defaultList = (await AppContext.Current.GetDefaultHolidaysListAsync()).ConvertAll(a => new SettingBasisHolidaysViewModel(a));
            if (defaultList != null && defaultList.Any())
            {
                defaultList.ForEach(item =>
                {
                    item.PropertyChanged += A_PropertyChanged;
                    HolidaysList.Add(item);
                });
            }
            RaisePropertyChanged(nameof(HolidaysList), false);
        }

        private void RemoveHolidays(object obj)
        {
            // The row is kept so Save can delete it by Id; removing it from the list alone does
            // not reach storage.
            _removedHolidaysList.Add(SelectedHoliday);
            HolidaysList.Remove(SelectedHoliday);
            RaisePropertyChanged(nameof(HolidaysList), false);
        }

        private void AddHolidys(object obj)
        {
            var h = new SettingBasisHolidaysViewModel();
            // The handler is attached before the row is added, so its first edit marks the section
            // dirty; adding alone does not set HasChanged.
            h.PropertyChanged += A_PropertyChanged;
            HolidaysList.Add(h);
            RaisePropertyChanged(nameof(HolidaysList), false);
        }

        private async void LoadDataAsync()
        {
            var list = await AppContext.Current.GetSettingBasissAsync();
            // With no loaded record, the model from the constructor stays in place; otherwise the
            // first record is used, and the ?? covers a null first entry.
            if (list != null && list.Count > 0)
                SettingBasis = list.FirstOrDefault() ?? new SettingBasis();

            // Created only after the basis load has been awaited, so RemoveHolidays and Save rely
            // on loading having reached this point.
            _removedHolidaysList = new List<SettingBasisHolidaysViewModel>();

            var hList = await AppContext.Current.GetSettingBasisHolidayssAsync() ?? new List<SettingBasisHolidays>();
            // The field is assigned directly and a single notification follows once every row is
            // subscribed; ToList copies the collection so ForEach can run over it.
            _holidaysList = new ObservableCollection<SettingBasisHolidaysViewModel>(hList.ConvertAll(a => new SettingBasisHolidaysViewModel(a)));
            HolidaysList?.ToList().ForEach(a => a.PropertyChanged += A_PropertyChanged);
            RaisePropertyChanged(nameof(HolidaysList), true);

            // Three choices with values 0, 1 and 2, labelled for a non-worked day, a half day and
            // a full day.
            DayHoursList = new List<DSelectItem>()
            {
                new DSelectItem() { Text = "Jour non travaillé", Value = 0},
                new DSelectItem() { Text = "Demi jour", Value = 1},
                new DSelectItem() { Text = "Jour complet", Value = 2}
            };
        }

        private void A_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any HasChanged notification from a row marks the section dirty, whatever value the
            // row now holds; nothing here ever clears the flag.
            if (e.PropertyName == "HasChanged")
            {
                HasChanged = true;
            }
        }

        /// <summary>
        /// The basis is saved first and stamped with the current profile's Id. Holidays are then
        /// upserted, with the returned Id written back so later saves update rather than insert.
        /// Removals are sent last. Loading ends even when an exception is thrown.
        /// </summary>
        public override async Task Save()
        {
            StartLoading();
            try
            {

                // Requires AppContext.Current.SettingProfile to be assigned, which
                // GlobalSettingViewModel does when it loads profiles.
                _settingbasis.ProfileId = AppContext.Current.SettingProfile.Id;
                var setingBasis = await AppContext.Current.SaveSettingBasisAsync(_settingbasis);
                if (setingBasis != null)
                {
                    // A null result from the service keeps the previous Id.
                    _settingbasis.Id = setingBasis.Id;
                }

                // Every row is saved, changed or not, one awaited call at a time.
                foreach (var item in HolidaysList)
                    item.Id = (await AppContext.Current.SaveSettingBasisHolidaysAsync(item.Model)).Id;

                foreach (var item in _removedHolidaysList)
                    await AppContext.Current.DeleteSettingBasisHolidaysAsync(item.Id);
                // Clearing keeps a second Save from deleting the same Ids again.
                _removedHolidaysList.Clear();
                // Saved rows are clean again, so their next edit marks the section.
                HolidaysList.ToList().ForEach(a => a.HasChanged = false);
                // Set after the row reset: if resetting a row raises HasChanged, A_PropertyChanged
                // marks the section dirty again, and this line clears it last.
                HasChanged = false;
            }
            finally
            {
                EndLoading();
            }
        }

        public SettingBasisViewModel()
        {
            // Gives the pass-through properties a model to read before LoadDataAsync finishes.
            _settingbasis = new SettingBasis();
        }

        public SettingBasisViewModel(SettingBasis settingbasis)
        {
            _settingbasis = settingbasis;
        }
    }
}
