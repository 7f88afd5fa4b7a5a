/*
 * Aggregates eight settings sections into one screen-level view model with a single save action.
 * Initialize builds each section with AppContext.Items and subscribes to its PropertyChanged, so
 * any section's HasChanged notification recomputes this model's HasChanged as the OR of all eight.
 * SaveCommand is enabled only when that flag is set and the user right loaded in LoadDataAsync is
 * Full; Save then awaits each section's Save in a fixed order. LoadDataAsync also loads the
 * setting profiles, picks the selected one and publishes it to AppContext.Current.SettingProfile,
 * which SettingBasisViewModel.Save reads to stamp ProfileId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.Common.Exception;
using MiteNia.Common.Util;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class GlobalSettingViewModel : ViewModelBase
    {
        #region Private Fields

        private SettingIndemnityBonusListViewModel _settingIndemnityBonusList;
        private SettingSocialOrganizationListViewModel _settingSocialOrganizationList;
        private SettingCnssViewModel _settingCnssViewModel;
        private SettingIncomeTaxParamsViewModel _settingIncomeTaxParamsViewModel;
        private SettingCitiesMunicipalitiesViewModel _settingCitiesMunicipalitiesViewModel;
        private SettingOptionsViewModel _settingOptionsViewModel;
        private SettingOtherViewModel _settingDepartmentFunctionViewModel;
        private SettingBasisViewModel _settingBasisViewModel;

        /// <summary>
        /// Read by SaveCommand's CanExecute; any right other than Full keeps saving disabled.
        /// </summary>
        private AccessTypeEnum _userRight;

        #endregion

        #region Commands

        /// <summary>
        /// Assigned in Initialize rather than in the constructor, so it is null until Initialize
        /// has run.
        /// </summary>
        public RelayCommand SaveCommand { get; set; }

        #endregion

        #region Private Properties

        private SettingProfileViewModel _selectedProfile { get; set; }
        private ObservableCollection<SettingProfileViewModel> _settingsProfileList { get; set; }


        #endregion

        #region Public Properties


        public SettingBasisViewModel SettingBasisViewModel
        {
            get => _settingBasisViewModel;
            set
            {
                _settingBasisViewModel = value;
                RaisePropertyChanged(nameof(SettingBasisViewModel), true);
            }
        }

        public SettingOtherViewModel SettingDepartmentFunctionViewModel
        {
            get => _settingDepartmentFunctionViewModel;
            set
            {
                _settingDepartmentFunctionViewModel = value;
                RaisePropertyChanged(nameof(SettingDepartmentFunctionViewModel), true);
            }
        }

        public SettingOptionsViewModel SettingOptionsViewModel
        {
            get => _settingOptionsViewModel;
            set
            {
                _settingOptionsViewModel = value;
                RaisePropertyChanged(nameof(SettingOptionsViewModel), true);
            }
        }
        public SettingCitiesMunicipalitiesViewModel SettingCitiesMunicipalitiesViewModel
        {
            get => _settingCitiesMunicipalitiesViewModel;
            set
            {
                _settingCitiesMunicipalitiesViewModel = value;
                RaisePropertyChanged(nameof(SettingCitiesMunicipalitiesViewModel), true);
            }
        }

        public SettingIncomeTaxParamsViewModel SettingIncomeTaxParamsViewModel
        {
            get => _settingIncomeTaxParamsViewModel;
            set
            {
                _settingIncomeTaxParamsViewModel = value;
                RaisePropertyChanged(nameof(SettingIncomeTaxParamsViewModel), true);
            }
        }

        public SettingCnssViewModel SettingCnssViewModel
        {
            get => _settingCnssViewModel;
            set
            {
                _settingCnssViewModel = value;
                RaisePropertyChanged(nameof(SettingCnssViewModel), true);
            }
        }

        public SettingSocialOrganizationListViewModel SettingSocialOrganizationList
        {
            get => _settingSocialOrganizationList;
            set
            {
                _settingSocialOrganizationList = value;
                RaisePropertyChanged(nameof(SettingSocialOrganizationList), true);
            }
        }


        public ObservableCollection<SettingProfileViewModel> SettingsProfileList
        {
            get => _settingsProfileList;
            set
            {
                _settingsProfileList = value;
                RaisePropertyChanged(nameof(SettingsProfileList), true);
            }
        }

        /// <summary>
        /// Setting this only raises the notification; AppContext.Current.SettingProfile is assigned
        /// only in LoadDataAsync.
        /// </summary>
        public SettingProfileViewModel SelectedProfile
        {
            get => _selectedProfile;
            set
            {
                _selectedProfile = value;
                RaisePropertyChanged(nameof(SelectedProfile), true);
            }
        }

        public SettingIndemnityBonusListViewModel SettingIndemnityBonusList
        {
            get => _settingIndemnityBonusList;
            set
            {
                _settingIndemnityBonusList = value;
                RaisePropertyChanged(nameof(SettingIndemnityBonusList), true);
            }
        }

        #endregion

        public GlobalSettingViewModel()
        {
            // Gives bindings an empty list before LoadDataAsync replaces it with the loaded
            // profiles.
            _settingsProfileList = new ObservableCollection<SettingProfileViewModel>();
        }

        #region Methods
        public override object Initialize(Dictionary<string, object> items)
        {
            // CanExecute re-reads HasChanged and _userRight each time it is queried, so the
            // command follows both the aggregate flag and the right set in LoadDataAsync.
            SaveCommand = new RelayCommand(Save, op => HasChanged && _userRight == AccessTypeEnum.Full);

            // Each section is built and initialized with AppContext.Items; the as cast turns
            // Initialize's object result back into the section type.
            SettingIndemnityBonusList = new SettingIndemnityBonusListViewModel().Initialize(AppContext.Items) as SettingIndemnityBonusListViewModel;
            SettingSocialOrganizationList = new SettingSocialOrganizationListViewModel().Initialize(AppContext.Items) as SettingSocialOrganizationListViewModel;
            SettingCnssViewModel = new SettingCnssViewModel().Initialize(AppContext.Items) as SettingCnssViewModel;
            SettingIncomeTaxParamsViewModel = new SettingIncomeTaxParamsViewModel().Initialize(AppContext.Items) as SettingIncomeTaxParamsViewModel;
            SettingCitiesMunicipalitiesViewModel = new SettingCitiesMunicipalitiesViewModel().Initialize(AppContext.Items) as SettingCitiesMunicipalitiesViewModel;
            SettingOptionsViewModel = new SettingOptionsViewModel().Initialize(AppContext.Items) as SettingOptionsViewModel;
            SettingDepartmentFunctionViewModel = new SettingOtherViewModel().Initialize(AppContext.Items) as SettingOtherViewModel;
            SettingBasisViewModel = new SettingBasisViewModel().Initialize(AppContext.Items) as SettingBasisViewModel;

            // All eight sections are assigned before any handler is attached, so
            // OnAPropertyChanged can read every section whenever one of them notifies.
            SettingIndemnityBonusList.PropertyChanged += OnAPropertyChanged;
            SettingSocialOrganizationList.PropertyChanged += OnAPropertyChanged;
            SettingCnssViewModel.PropertyChanged += OnAPropertyChanged;
            SettingIncomeTaxParamsViewModel.PropertyChanged += OnAPropertyChanged;
            SettingCitiesMunicipalitiesViewModel.PropertyChanged += OnAPropertyChanged;
            SettingOptionsViewModel.PropertyChanged += OnAPropertyChanged;
            SettingDepartmentFunctionViewModel.PropertyChanged += OnAPropertyChanged;
            SettingBasisViewModel.PropertyChanged += OnAPropertyChanged;

            // Not awaited: Initialize returns while profiles are still loading, and
            // SettingsProfileList and SelectedProfile fill in later through their change
            // notifications.
            LoadDataAsync();
            return this;
        }

        private void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only HasChanged notifications matter. The flag is recomputed from all sections
            // rather than copied from the sender, so one section going clean does not clear it
            // while another is still dirty: if Cnss is dirty and Basis saves and reports false,
            // the OR still yields true.
            if (e.PropertyName == "HasChanged")
            {
                HasChanged = SettingIndemnityBonusList.HasChanged 
                    || SettingSocialOrganizationList.HasChanged 
                    || SettingCnssViewModel.HasChanged 
                    || SettingIncomeTaxParamsViewModel.HasChanged 
                    || SettingCitiesMunicipalitiesViewModel.HasChanged
                    || SettingOptionsViewModel.HasChanged
                    || SettingDepartmentFunctionViewModel.HasChanged
                    || SettingBasisViewModel.HasChanged;
            }
        }

        /// <summary>
        /// This is async void, so nothing awaits it and an exception other than
        /// MiteNiaNonSaveException escapes unhandled. Sections save one after another, and a
        /// failure part way leaves the earlier sections already persisted.
        /// </summary>
        public override async void Save(object obj = null)
        {
            try
            {
                await SettingIndemnityBonusList.Save();
                await SettingSocialOrganizationList.Save();
                await SettingCnssViewModel.Save();
                await SettingIncomeTaxParamsViewModel.Save();
                await SettingOptionsViewModel.Save();
                await SettingBasisViewModel.Save();
                await SettingDepartmentFunctionViewModel.Save();
                await SettingCitiesMunicipalitiesViewModel.Save();
                // Reached only when all eight saves complete without throwing.
                HasChanged = false;
                Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.", false);
            }
            catch (MiteNiaNonSaveException exc)
            {
                // Keeping HasChanged true leaves SaveCommand enabled for Full users so they can
                // retry; a retry runs every section's Save again, including those already saved.
                HasChanged = true;
                Utility.AlerteError(exc.Message, false);

            }
        }
        private async void LoadDataAsync()
        {
            // Runs synchronously before the first await, so the right is known by the time
            // Initialize returns.
            _userRight = AppContext.Current.GetUserRight();
            var profilesList =   await AppContext.Current.GetSettingProfilesAsync();
            // ConvertAll wraps each profile model; replacing the whole collection raises one
            // SettingsProfileList notification instead of one per item.
            SettingsProfileList = new ObservableCollection<SettingProfileViewModel>(profilesList.ConvertAll(a => new SettingProfileViewModel(a)));
            // If no profile is flagged IsDefault, the first profile is used; an empty list leaves
            // SelectedProfile null.
            SelectedProfile = SettingsProfileList.FirstOrDefault(p => p.IsDefault) ?? SettingsProfileList.FirstOrDefault();
            // Only a found profile is published; with no profiles, AppContext keeps whatever
            // SettingProfile it already held.
            if (SelectedProfile != null)
                AppContext.Current.SettingProfile = SelectedProfile.SettingProfile;
            RaisePropertyChanged(nameof(SelectedProfile), true);
        }


        #endregion

    }
}
