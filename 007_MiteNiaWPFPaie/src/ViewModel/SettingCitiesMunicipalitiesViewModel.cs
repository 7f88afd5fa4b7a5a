/*
 * Lets the user edit the city and municipality lists side by side. Load fetches both lists from
 * AppContext, wraps each record in a row view model and subscribes to every row's PropertyChanged,
 * so the screen's HasChanged follows whether any row is dirty. AddCommand and RemoveCommand take
 * "City" or "Municipality" as their parameter to pick a list. Remove deletes a stored record
 * through the service straight away. Save pushes each dirty row, writes the returned Id back, then
 * clears every dirty flag. Initialize must run first because it creates the commands.
 */
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class SettingCitiesMunicipalitiesViewModel : ViewModelBase
    {
        #region Defintions

        /// <summary>
        /// Backing fields for the two lists; the getters below create an empty collection on first
        /// read, so bindings never see null even before Load has finished.
        /// </summary>
        private ObservableCollection<CityViewModel> _citiesList;
        private ObservableCollection<MunicipalityViewModel> _municipalitiesList;
        private List<Guid> _removedCitiesList;
        private List<Guid> _removedMunicipalitiesList;

        #endregion

        #region Properties

        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public CityViewModel SelectedCity { get; set; }
        public MunicipalityViewModel SelectedMunicipality { get; set; }

        public ObservableCollection<CityViewModel> CitiesList
        {
            get => _citiesList ?? (_citiesList = new ObservableCollection<CityViewModel>());
            set
            {
                _citiesList = value;

                RaisePropertyChanged(nameof(CitiesList));
            }
        }

        public ObservableCollection<MunicipalityViewModel> MunicipalitiesList
        {
            get => _municipalitiesList ?? (_municipalitiesList = new ObservableCollection<MunicipalityViewModel>());
            set
            {
                _municipalitiesList = value;

                RaisePropertyChanged(nameof(MunicipalitiesList));
            }
        }

        #endregion       

        /// <summary>
        /// Creates the removal lists and both commands, then starts Load without awaiting it (Load
        /// is async void), so this returns before any data has arrived.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            _removedCitiesList = new List<Guid>();
            _removedMunicipalitiesList = new List<Guid>();

            AddCommand = new RelayCommand(DoAdd);

            RemoveCommand = new RelayCommand(Remove, CanRemove);

            Load();

            return base.Initialize(items);
        }

        /// <summary>
        /// The confirmation text uses Equals against "City", so any other parameter is worded as
        /// "commune", while the switch below uses ToString and ignores unknown values. The caller
        /// relies on CanRemove having checked that the matching selection is not null.
        /// </summary>
        private async void Remove(object name)
        {
            var entity = name.Equals("City") ? "ville" : "commune";

            if (Utility.AlerteQuestion("Êtes-vous sûr de vouloir supprimer cette "+entity+" ?"))
            {
                switch (name.ToString())
                {
                    case "City":
                        
                        // Short-circuit: a row with an empty Id was never stored, so it is dropped
                        // locally with no service call. Otherwise the row is removed only if the
                        // service reports success; on false it stays and an error is shown.
                        if (SelectedCity.Id == default(Guid) || await AppContext.Current.DeleteCityAsync(SelectedCity.Id))
                            CitiesList.Remove(SelectedCity);
                        else
                            Utility.AlerteError("Impossible de supprimer cette ville, parceque est lié à des employés/societé... !!!");

                        break;
                    case "Municipality":

                        if (SelectedMunicipality.Id == default(Guid) || await AppContext.Current.DeleteMunicipalityAsync(SelectedMunicipality.Id))
                            MunicipalitiesList.Remove(SelectedMunicipality);
                        else
                            Utility.AlerteError("Impossible de supprimer cette commune, parceque est lié à des employés/societés... !!!");

                        break;
                }
            }
        }

        /// <summary>
        /// CanExecute for RemoveCommand: enabled only when the list named by the parameter has a
        /// selection. An unrecognised parameter disables the command.
        /// </summary>
        private bool CanRemove(object name)
        {
            switch (name.ToString())
            {
                case "City":
                    return SelectedCity != null;
                case "Municipality":
                    return SelectedMunicipality != null;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Recomputes the screen flag by scanning both lists whenever a row reports a HasChanged
        /// change. Clearing one row leaves the screen dirty if any other row in either list is
        /// still dirty.
        /// </summary>
        void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasChanged")
            {
                HasChanged = CitiesList.Any(a => a.HasChanged) || MunicipalitiesList.Any(a => a.HasChanged);
            }
        }

        /// <summary>
        /// Assigns the backing fields directly and then raises the notification itself. Handlers
        /// are attached only to the rows present at load time; rows added later are wired in DoAdd.
        /// </summary>
        async void Load()
        {
            var cList = await AppContext.Current.GetCitysAsync();

            _citiesList = new ObservableCollection<CityViewModel>(cList.ConvertAll(c => new CityViewModel(c)));
            RaisePropertyChanged(nameof(CitiesList), true);
            CitiesList?.ToList().ForEach((a) => a.PropertyChanged += OnAPropertyChanged);

            // Any add or remove on the loaded collection marks the screen dirty. The handler
            // belongs to this collection instance only.
            CitiesList.CollectionChanged += (e, sender) =>
            {
                HasChanged = true;
            };

            var mList = await AppContext.Current.GetMunicipalitiesAsync(null);

            _municipalitiesList = new ObservableCollection<MunicipalityViewModel>(mList.ConvertAll(m => new MunicipalityViewModel(m)));
            RaisePropertyChanged(nameof(MunicipalitiesList), true);
            MunicipalitiesList?.ToList().ForEach((a) => a.PropertyChanged += OnAPropertyChanged);

            MunicipalitiesList.CollectionChanged += (e, sender) =>
            {
                HasChanged = true;
            };

            // Reset last, so the loaded state counts as clean whatever the steps above set.
            HasChanged = false;
        }

        /// <summary>
        /// The new row is subscribed before it is added, so its edits reach OnAPropertyChanged.
        /// Adding it to a collection that Load has wired fires CollectionChanged, which sets
        /// HasChanged. An unknown parameter adds nothing.
        /// </summary>
        private void DoAdd(object name)
        {
            switch (name.ToString())
            {
                case "City":
                    var city = new CityViewModel();
                    city.PropertyChanged += OnAPropertyChanged;
                    CitiesList.Add(city);
                    SelectedCity = city;
                    break;
                case "Municipality":
                    var municipality = new MunicipalityViewModel();
                    municipality.PropertyChanged += OnAPropertyChanged;
                    MunicipalitiesList.Add(municipality);
                    SelectedMunicipality = municipality;
                    break;
            }
        }

        /// <summary>
        /// StartLoading is paired with EndLoading in the finally block, so the busy state ends even
        /// if a service call throws. Cities are saved before municipalities, one awaited call at a
        /// time.
        /// </summary>
        public async override Task Save()
        {
            StartLoading();
            try
            {

                var clist = CitiesList.Where(a => a.HasChanged).Select(a => a.City).ToList();

                if(clist!=null && clist.Count > 0)
                {
                    foreach(var city in clist)
                    {
                        // The Id from the service's returned record is written back into the row's
                        // model. A row created by Add starts with an empty Id, and from then on it
                        // carries whatever the service assigned.
                        city.Id = (await AppContext.Current.SaveCityAsync(city)).Id;
                    }
                }

                var mList = MunicipalitiesList.Where(a => a.HasChanged).Select(a => a.Municipality).ToList();

                if(mList!=null && mList.Count > 0)            
                {
                    foreach (var muni in mList)
                    {
                        muni.Id = (await AppContext.Current.SaveMunicipalityAsync(muni)).Id;
                    }
                }

                //remove all that the user wants to remove
                foreach (var item in _removedMunicipalitiesList)
                {
                    await AppContext.Current.DeleteMunicipalityAsync(item);
                }

                _removedCitiesList.Clear();

                //remove all that the user wants to remove
                foreach (var item in _removedCitiesList)
                {
                    await AppContext.Current.DeleteCityAsync(item);
                }

                _removedCitiesList.Clear();

                // Saved rows are clean again, so their next edit marks the screen.
                CitiesList.ToList().ForEach(a => a.HasChanged = false);
                MunicipalitiesList.ToList().ForEach(a => a.HasChanged = false);
                // Cleared after the rows, so the screen flag ends false even though resetting each
                // row may already have triggered a recompute.
                HasChanged = false;
            }
            finally
            {
                EndLoading();
            }
        }
    }
}
