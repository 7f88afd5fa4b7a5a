/*
 * Edits the single options record of the active setting profile, together with the SMTP settings
 * stored inside it as JSON. LoadDataAsync fills the choice lists and takes the first options
 * record returned by the service, or a new one. It then decodes the record's SmtpConfiguration
 * into a separate SmtpInfos object that the Host, Port, EnableSsl and credential properties bind
 * to. The other properties pass straight through to the SettingOptions entity. Save encodes the
 * SMTP object back into the entity, stamps the profile Id, sends the entity to the service and
 * keeps the returned Id.
 */
using MiteNia.Common.Mailing;
using MiteNia.Common.Utilities;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class SettingOptionsViewModel : ViewModelBase
    {
        #region commands

        public RelayCommand NewCommand { get; set; }

        public RelayCommand AddCommand { get; set; }

        public RelayCommand EditCommand { get; set; }

        #endregion

        private SettingOptions _settingoptions;
        /// <summary>
        /// Choice lists for the rounding, regularization type and bulletin model selectors, filled
        /// by LoadDataAsync.
        /// </summary>
        List<DSelectItem> _roundList, _regularizationTypeList, _bulletinModelsList;
        /// <summary>
        /// Held apart from the entity while editing. SMTP edits reach
        /// SettingOptions.SmtpConfiguration only when Save serializes this object.
        /// </summary>
        private SmtpInfos _smtpInfos;

        public string Host
        {
            get => _smtpInfos.Host;
            set
            {
                _smtpInfos.Host = value;
                RaisePropertyChanged("Host");
            }
        }

        public string DefaultFrom
        {
            get => _smtpInfos.DefaultFrom;
            set
            {
                _smtpInfos.DefaultFrom = value;
                RaisePropertyChanged("DefaultFrom");
            }
        }

        public int Port
        {
            get => _smtpInfos.Port;
            set
            {
                _smtpInfos.Port = value;
                RaisePropertyChanged("Port");
            }
        }

        public bool EnableSsl
        {
            get => _smtpInfos.EnableSsl;
            set
            {
                _smtpInfos.EnableSsl = value;
                RaisePropertyChanged("EnableSsl");
            }
        }

        public string Username
        {
            // The null-conditional reads return null when the SMTP object or its credentials are
            // absent, for example after decoding JSON that has no credentials.
            get => _smtpInfos?.Credentials?.Email;
            set
            {
                // Creates the credentials on first write, because a decoded configuration may have
                // none and the next line would otherwise dereference null.
                _smtpInfos.Credentials = _smtpInfos.Credentials ?? new SMCredential();
                _smtpInfos.Credentials.Email = value;
                RaisePropertyChanged("Username");
            }
        }

        public string Password
        {
            get => _smtpInfos?.Credentials?.Password;
            set
            {
                _smtpInfos.Credentials = _smtpInfos.Credentials ?? new SMCredential();
                _smtpInfos.Credentials.Password = value;
                RaisePropertyChanged("Password");
            }
        }

        #region properties

        public List<DSelectItem> BulletinModelsList
        {
            get
            {
                return _bulletinModelsList;
            }

            set
            {
                _bulletinModelsList = value;
                RaisePropertyChanged("BulletinModelsList", true);
            }
        }


        public List<DSelectItem> RegularizationTypeList
        {
            get
            {
                return _regularizationTypeList;
            }

            set
            {
                _regularizationTypeList = value;
                RaisePropertyChanged("RegularizationTypeList", true);
            }
        }


        public List<DSelectItem> RoundList
        {
            get
            {
                return _roundList;
            }

            set
            {
                _roundList = value;
                RaisePropertyChanged("RoundList", true);
            }
        }


        public SettingOptions SettingOptions
        {
            get
            {
                return _settingoptions;
            }

            set
            {
                _settingoptions = value;
                RaisePropertyChanged(string.Empty, true);
            }
        }
        public Guid Id
        {
            get
            {
                return _settingoptions.Id;
            }

            set
            {
                _settingoptions.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public Guid ProfileId
        {
            get
            {
                return _settingoptions.ProfileId;
            }

            set
            {
                _settingoptions.ProfileId = value;
                RaisePropertyChanged("ProfileId");
            }
        }

        public bool SeniorityAuto
        {
            get
            {
                return _settingoptions.SeniorityAuto;
            }

            set
            {
                _settingoptions.SeniorityAuto = value;
                RaisePropertyChanged("SeniorityAuto");
            }
        }

        public bool HoursSupAuto
        {
            get
            {
                return _settingoptions.HoursSupAuto;
            }

            set
            {
                _settingoptions.HoursSupAuto = value;
                RaisePropertyChanged("HoursSupAuto");
            }
        }

        public bool InitHolidays
        {
            get
            {
                return _settingoptions.InitHolidays;
            }

            set
            {
                _settingoptions.InitHolidays = value;
                RaisePropertyChanged("InitHolidays");
            }
        }
        public bool ShowHolidays
        {
            get
            {
                return _settingoptions.ShowHolidays;
            }

            set
            {
                _settingoptions.ShowHolidays = value;
                RaisePropertyChanged("ShowHolidays");
            }
        }

        /// <summary>
        /// Exposes the RoundEnum as an int for binding; the setter casts any int back to the enum
        /// without validation.
        /// </summary>
        public int RoundId
        {
            get
            {
                return (int)_settingoptions.RoundId;
            }

            set
            {
                _settingoptions.RoundId = (RoundEnum)value;
                RaisePropertyChanged("RoundId");
            }
        }

        public RegularizationTypeEnum RegularizationTypeId
        {
            get => _settingoptions.RegularizationTypeId;
            set
            {
                _settingoptions.RegularizationTypeId = value;
                RaisePropertyChanged("RegularizationTypeId");
            }
        }


        /// <summary>
        /// A second int view of the same RegularizationTypeId field; its setter notifies under the
        /// name RegularizationTypeId, not RegularizationType.
        /// </summary>
        public int RegularizationType
        {
            get
            {
                return (int)_settingoptions.RegularizationTypeId;
            }

            set
            {
                _settingoptions.RegularizationTypeId = (RegularizationTypeEnum)value;
                RaisePropertyChanged("RegularizationTypeId");
            }
        }

        public int BulletinModelId
        {
            get => _settingoptions.BulletinModelId;
            set
            {
                _settingoptions.BulletinModelId = value;
                RaisePropertyChanged("BulletinModelId");
            }
        }


        #endregion

        #region Initialisation
        public override object Initialize(Dictionary<string, object> items)
        {
            // Async void and not awaited, so Initialize returns before the options are loaded.
            LoadDataAsync();

            return this;
        }



        private async void LoadDataAsync()
        {
            // Reset first so the SMTP properties have an object to bind to while the service call
            // is pending.
            _smtpInfos = new SmtpInfos { Credentials = new SMCredential() };
            RoundList = AppHelper.GetRoundList();
            RegularizationTypeList = AppHelper.GetRegularizationTypeList();
            BulletinModelsList = AppHelper.GetBulletinsModelsList();

            var list = await AppContext.Current.GetSettingOptionssAsync();
            // Only the first returned record is used, and an empty result gives a new
            // SettingOptions. Assigning through the property raises an empty-name notification,
            // which refreshes the entity bindings.
            this.SettingOptions = list.FirstOrDefault() ?? new SettingOptions();
            // Must run after SettingOptions is assigned, because it reads SmtpConfiguration from
            // that record.
            LoadSmtpConfiguration();
            // Cleared last so the assignments made while loading are not reported as unsaved
            // edits.
            HasChanged = false;
        }

        private void LoadSmtpConfiguration()
        {
            // A missing or blank configuration keeps the current SMTP object, with its empty
            // credentials, in place.
            if (!string.IsNullOrWhiteSpace(SettingOptions?.SmtpConfiguration))
            {
                // Replaces the whole object; the empty-name notification then refreshes every SMTP
                // binding at once.
                _smtpInfos = JsonHelper.Deserialize<SmtpInfos>(SettingOptions.SmtpConfiguration);
                RaisePropertyChanged(string.Empty);
            }
        }

        public override async Task Save()
        {
            StartLoading();
            try
            {

                // Overwritten with the active profile on each save, whatever ProfileId held
                // before.
                _settingoptions.ProfileId = AppContext.Current.SettingProfile.Id;

                if (_smtpInfos != null)
                {
                    // The whole SMTP object, credentials included, is stored as JSON text inside
                    // the options entity.
                    _settingoptions.SmtpConfiguration = JsonHelper.Serialize(_smtpInfos);
                }

                var settingoptions = await AppContext.Current.SaveSettingOptionsAsync(_settingoptions);
                if (settingoptions != null)
                {
                    // Copies back only the Id, so the in-memory entity carries the stored record's
                    // Id for later saves; a null result leaves the Id as it was.
                    _settingoptions.Id = settingoptions.Id;
                }

                HasChanged = false;
            }
            finally
            {
                // Runs even if serialization or the service call throws, so the loading state is
                // ended in every case.
                EndLoading();
            }
        }


        #endregion

        public SettingOptionsViewModel()
        {
            _settingoptions = new SettingOptions();
            _smtpInfos = new SmtpInfos { Credentials = new SMCredential() };
        }

        public SettingOptionsViewModel(SettingOptions settingoptions)
        {
            this._settingoptions = settingoptions;
            _smtpInfos = new SmtpInfos { Credentials = new SMCredential() };
            // Decodes the given entity's SmtpConfiguration at once; this constructor does not call
            // the service.
            LoadSmtpConfiguration();
        }
    }
}
