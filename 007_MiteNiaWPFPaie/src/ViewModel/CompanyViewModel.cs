/*
 * Edits a single payroll company record in a WPF form and saves it through the shared application
 * context. Initialize wires the commands and then starts LoadDataAsync without awaiting it; that
 * method fills the lookup lists, copies the current company and exercise from the context, loads
 * the company's bank accounts and selects the city. The bound properties read and write straight
 * through to the wrapped Company object. Logo choice, bank removals and the chosen month are kept
 * in the view model until Save. Save sends the company, deletes the removed banks, refreshes the
 * context and then uploads the logo file.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MiteNia.WPF.Paie.ViewModel
{
    /// <summary>
    /// Every binder property reads and writes the same _company instance, so replacing it through
    /// Company changes what all of them return.
    /// </summary>
    public class CompanyViewModel : ViewModelBase
    {
        private Company _company;
        private ObservableCollection<CompanyBank> _companyBanksList;
        public RelayCommand BrowseCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand DeleteCommand { get; set; }
        public RelayCommand DeleteImageCommand { get; set; }
        public RelayCommand ExtendCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public int SelectedMoins { get; set; }
        public List<DSelectItem> LegalStatusList { get; set; }
        public List<DSelectItem> MonthsList { get; set; }

        private List<City> _CitiesList { get; set; }
        private List<Municipality> _municipalitiesList { get; set; }
        private List<Bank> _banksList { get; set; }
        /// <summary>
        /// Banks taken out of the grid since load. Save deletes each of them on the server after
        /// the company is saved; the list stays null until the first removal.
        /// </summary>
        private List<CompanyBank> _removeCompanyBanks;
        private City _selectedCity;
        private string _logoPath;
        /// <summary>
        /// Set by SelectLogo and DeleteImage. Save uses it to generate a new LogoUrl and to decide
        /// whether to upload a file.
        /// </summary>
        private bool IsLogoChanged;
        private AccessTypeEnum _userRight;
        /// <summary>
        /// Only full access allows editing; both the Save and Delete commands check this.
        /// </summary>
        public bool EnableEdit
        { get { return (_userRight == AccessTypeEnum.Full); } }

        public string LogoPath
        {
            get { return _logoPath; }
            set
            {
                _logoPath = value;
                RaisePropertyChanged("LogoPath");
            }
        }

        /// <summary>
        /// Null assignments are ignored. A real one raises a change with an empty property name,
        /// which WPF bindings take as every property having changed, so all binder fields refresh
        /// together.
        /// </summary>
        public Company Company
        {
            get { return _company; }
            set
            {
                if (value != null)
                {
                    _company = value;
                    RaisePropertyChanged(string.Empty);
                }
            }
        }

        public CompanyBank SelectedCompanyBank { get; set; }

        public ObservableCollection<CompanyBank> CompanyBanksList
        {
            get { return _companyBanksList; }
            set
            {
                _companyBanksList = value;
                RaisePropertyChanged(() => CompanyBanksList, false);
            }
        }
        /// <summary>
        /// Raising MunicipalityId after the list changes lets a bound selector match the stored id
        /// against the newly loaded items.
        /// </summary>
        public List<Municipality> MunicipalitiesList
        {
            get => _municipalitiesList;
            set
            {
                if (value != null)
                {
                    _municipalitiesList = value;
                    RaisePropertyChanged(() => MunicipalitiesList);
                    RaisePropertyChanged(() => MunicipalityId);
                }
            }
        }

        public List<Bank> BanksList
        {
            get
            {
                return _banksList;
            }
            set
            {
                _banksList = value;
                RaisePropertyChanged(() => BanksList, !HasChanged);
            }
        }
        public List<City> CitiesList
        {
            get
            {
                return _CitiesList;
            }
            set
            {
                _CitiesList = value;
                RaisePropertyChanged(() => CitiesList, !HasChanged);
            }
        }
        /// <summary>
        /// Choosing a city starts an unawaited load of that city's municipalities; null is ignored,
        /// so the selection cannot be cleared this way.
        /// </summary>
        public City SelectedCity
        {
            get => _selectedCity;
            set
            {
                if (value != null)
                {
                    _selectedCity = value;
                    RaisePropertyChanged(() => SelectedCity);
                    LoadMunicipalities(value.Id);
                }
            }
        }

        /// <summary>
        /// Maps a check box onto LegalForm: true stores ADMINISTRATION, false stores COMPANY. It
        /// does not raise LegalForm itself.
        /// </summary>
        public bool IsAdministration
        {
            get => _company.LegalForm == LegalFormEnum.ADMINISTRATION;
            set
            {
                _company.LegalForm = value ? LegalFormEnum.ADMINISTRATION : LegalFormEnum.COMPANY;
                RaisePropertyChanged(() => IsAdministration, false);
            }
        }
        #region Binder
        /// <summary>
        /// Display code built from the first six hex digits of the Guid in "N" format, uppercased.
        /// For example, an Id starting 3f2a9c gives "SOC-3F2A9C".
        /// </summary>
        public string Number
        {
            get
            {
                return "SOC-" + _company.Id.ToString("N").Substring(0, 6).ToUpper();
            }
        }
        public Guid Id
        {
            get { return _company.Id; }
            set
            {
                _company.Id = value;
                RaisePropertyChanged(() => Id, false);
            }
        }
        public string Name
        {
            get { return _company.Name; }
            set
            {
                _company.Name = value;
                RaisePropertyChanged(() => Name, false);
            }
        }

        public LegalFormEnum? LegalForm
        {
            get { return _company.LegalForm; }
            set
            {
                _company.LegalForm = value;
                RaisePropertyChanged(() => LegalForm, false);
            }
        }
        public LegalStatusEnum? LegalStatusId
        {
            get { return _company.LegalStatusId; }
            set
            {
                _company.LegalStatusId = value;
                RaisePropertyChanged(() => LegalStatusId, false);
            }
        }
        /// <summary>
        /// Numeric view of LegalStatusId that matches the integer values of the select items. Both
        /// properties write the same field.
        /// </summary>
        public int? SelectedLegalStatus
        {
            get { return (int?)_company.LegalStatusId; }
            set
            {
                _company.LegalStatusId = (LegalStatusEnum?)value;
                RaisePropertyChanged(() => SelectedLegalStatus, false);
            }
        }
        public string AdresseLine1
        {
            get { return _company.AdresseLine1; }
            set
            {
                _company.AdresseLine1 = value;
                RaisePropertyChanged(() => AdresseLine1, false);
            }
        }
        public string AdresseLine2
        {
            get { return _company.AdresseLine2; }
            set
            {
                _company.AdresseLine2 = value;
                RaisePropertyChanged(() => AdresseLine2, false);
            }
        }
        
        public Guid? MunicipalityId
        {
            get { return _company.MunicipalityId; }
            set
            {
                if (value != null)
                {
                    _company.MunicipalityId = value;
                    RaisePropertyChanged(() => MunicipalityId, false);
                }
            }
        }

        /// <summary>
        /// Setting a municipality also sets MunicipalityId so the id and the object stay in step;
        /// null is ignored.
        /// </summary>
        public Municipality Municipality
        {
            get => _company.Municipality;
            set
            {
                if (value != null)
                {
                    _company.Municipality = value;
                    MunicipalityId = value.Id;
                    RaisePropertyChanged(() => Municipality, false);
                }
            }
        }

        public string Zip
        {
            get { return _company.Zip; }
            set
            {
                _company.Zip = value;
                RaisePropertyChanged(() => Zip, false);
            }
        }
        public string Phone
        {
            get { return _company.Phone; }
            set
            {
                _company.Phone = value;
                RaisePropertyChanged(() => Phone, false);
            }
        }
        public string Mobile
        {
            get { return _company.Mobile; }
            set
            {
                _company.Mobile = value;
                RaisePropertyChanged(() => Mobile, false);
            }
        }
        public string Fax
        {
            get { return _company.Fax; }
            set
            {
                _company.Fax = value;
                RaisePropertyChanged(() => Fax, false);
            }
        }
        public string Email
        {
            get { return _company.Email; }
            set
            {
                _company.Email = value;
                RaisePropertyChanged(() => Email, false);
            }
        }
        public string WebSite
        {
            get { return _company.WebSite; }
            set
            {
                _company.WebSite = value;
                RaisePropertyChanged(() => WebSite, false);
            }
        }
        public string CNSS
        {
            get { return _company.CNSS; }
            set
            {
                _company.CNSS = value;
                RaisePropertyChanged(() => CNSS, false);
            }
        }
        public string TradeRegister
        {
            get { return _company.TradeRegister; }
            set
            {
                _company.TradeRegister = value;
                RaisePropertyChanged(() => TradeRegister, false);
            }
        }
        public string ICE
        {
            get { return _company.ICE; }
            set
            {
                _company.ICE = value;
                RaisePropertyChanged(() => ICE, false);
            }
        }
        public string TaxIdentifier
        {
            get { return _company.TaxIdentifier; }
            set
            {
                _company.TaxIdentifier = value;
                RaisePropertyChanged(() => TaxIdentifier, false);
            }
        }
        public string PatentNumber
        {
            get { return _company.Patent; }
            set
            {
                _company.Patent = value;
                RaisePropertyChanged(() => PatentNumber, false);
            }
        }
        public string CIN
        {
            get { return _company.CIN; }
            set
            {
                _company.CIN = value;
                RaisePropertyChanged(() => CIN, false);
            }
        }
        public string Profession
        {
            get { return _company.Profession; }
            set
            {
                _company.Profession = value;
                RaisePropertyChanged(() => Profession, false);
            }
        }
        public Guid? BankId
        {
            get { return _company.BankId; }
            set
            {
                _company.BankId = value;
                RaisePropertyChanged(() => BankId, false);
            }
        }
        public Bank Bank
        {
            get => _company.Bank;
            set
            {
                _company.Bank = value;
                RaisePropertyChanged(() => Bank, false);
            }
        }
        public string AccountNumber
        {
            get { return _company.AccountNumber; }
            set
            {
                _company.AccountNumber = value;
                RaisePropertyChanged(() => AccountNumber, false);
            }
        }
        public string Agency
        {
            get { return _company.Agency; }
            set
            {
                _company.Agency = value;
                RaisePropertyChanged(() => Agency, false);
            }
        }
        /// <summary>
        /// Creates and stores an empty exercise on first read, so StartDate and EndDate can always
        /// write into it.
        /// </summary>
        public CompanyExercice Exercice
        {
            get => _company.Exercice ?? (_company.Exercice = new CompanyExercice());
            set
            {
                _company.Exercice = value;
                RaisePropertyChanged(() => Exercice, false);
            }
        }
        /// <summary>
        /// Returns "start à end" in short date format only when both dates are present and not
        /// default(DateTime); otherwise it returns an empty string.
        /// </summary>
        public string ExerciceSummury
        {
            get
            {
                if (_company.Exercice != null &&
                    (_company.Exercice.StartDate != null && _company.Exercice.StartDate != default(DateTime) &&
                    _company.Exercice.EndDate != null && _company.Exercice.EndDate != default(DateTime)))
                {
                    return _company.Exercice.StartDate.Value.ToShortDateString() + " à " + _company.Exercice.EndDate.Value.ToShortDateString();
                }
                return string.Empty;

            }
        }

        /// <summary>
        /// Setting the start also derives the end as one year later minus one day. For example, a
        /// start on the first of a month gives an end on the last day of the previous month a year
        /// later.
        /// </summary>
        public DateTime? StartDate
        {
            get { return Exercice?.StartDate; }
            set
            {
                Exercice.StartDate = value;
                var endDate = _company.Exercice.StartDate.Value.AddYears(1);
                EndDate = endDate.AddDays(-1);
                RaisePropertyChanged(() => StartDate, false);
            }
        }
        public DateTime? EndDate
        {
            get { return Exercice?.EndDate; }

            set
            {
                Exercice.EndDate = value;
                RaisePropertyChanged(() => EndDate, false);
            }
        }
        #endregion
        /// <summary>
        /// Methode Implemented du parent
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            // The base initialization runs first. The logo shows the placeholder image until the
            // background download in LoadDataAsync replaces it.
            base.Initialize(items);
            LogoPath = Constant.NoImagePath;
            BrowseCommand = new RelayCommand(SelectLogo);
            // Save can run only when something changed and the user has full access. DeleteImage
            // and Extend need a stored LogoUrl.
            SaveCommand = new RelayCommand(Save, (param) => HasChanged && EnableEdit);
            DeleteCommand = new RelayCommand(Delete, (op) => EnableEdit);
            DeleteImageCommand = new RelayCommand(DeleteImage, (op) => _company.LogoUrl != null);
            ExtendCommand = new RelayCommand(Extend, (op) => _company.LogoUrl != null);
            AddCommand = new RelayCommand(Add);
            RemoveCommand = new RelayCommand(Remove, (_) => SelectedCompanyBank != null);
            // Not awaited: Initialize returns while the lists and the company are still loading.
            LoadDataAsync();
            return this;
        }

        /// <summary>
        /// The "Bank" parameter selects the bank grid. The entry is remembered for deletion on the
        /// server at save time, and it is also removed from the collection so the grid updates at
        /// once.
        /// </summary>
        private void Remove(object parameter)
        {
            if ((parameter as string) == "Bank")
            {
                _removeCompanyBanks = _removeCompanyBanks ?? new List<CompanyBank>();
                _removeCompanyBanks.Add(SelectedCompanyBank);
                CompanyBanksList.Remove(SelectedCompanyBank);
            }
        }
        /// <summary>
        /// Adds a blank bank row linked to the current company Id, and creates the collection if no
        /// banks were loaded.
        /// </summary>
        private void Add(object parameter)
        {
            if ((parameter as string) == "Bank")
            {
                CompanyBanksList = CompanyBanksList ?? new ObservableCollection<CompanyBank>();
                CompanyBanksList.Add(new CompanyBank() { CompanyId = Id });
            }
        }
        /// <summary>
        /// The image viewer receives the path through AppContext.Items under
        /// "ImageViewerSelectedPath". ShowModal and HideModal wrap the blocking ShowDialog call.
        /// </summary>
        private void Extend(object obj)
        {
            ShowModal();
            AppContext.Items.Add("ImageViewerSelectedPath", LogoPath);
            var imageViewer = new Views.ImageViewer();
            imageViewer.ShowDialog();
            HideModal();
        }
        /// <summary>
        /// Only resets the preview to the placeholder. Save still generates a LogoUrl but skips the
        /// upload because LogoPath equals NoImagePath.
        /// </summary>
        private void DeleteImage(object obj)
        {
            LogoPath = Constant.NoImagePath;
            HasChanged = IsLogoChanged = true;
        }
        /// <summary>
        /// If the user cancels, FileName stays empty and nothing is flagged. Any exception is
        /// logged rather than shown.
        /// </summary>
        private void SelectLogo(object obj)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog() { Filter = "Images|*.jpg;*.jpeg;*.png" };
                openFileDialog.ShowDialog();
                if (!string.IsNullOrEmpty(openFileDialog.FileName))
                {
                    LogoPath = openFileDialog.FileName;
                    HasChanged = IsLogoChanged = true;
                }
            }
            catch (Exception ex) { Logger.TraceLog(Constant.Project, ex); }
        }
        /// <summary>
        /// The order matters. Lookup lists and the user right are loaded first, then the company,
        /// and the city is selected last so that loading municipalities can find the company's
        /// municipality id.
        /// </summary>
        private async void LoadDataAsync()
        {
            try
            {
                LegalStatusList = Helper.AppHelper.GetListStatusJuridique();
                MonthsList = Helper.AppHelper.GetMonthsList();
                // Defaults the chosen month to the value of the first item in MonthsList.
                SelectedMoins = MonthsList.FirstOrDefault().Value;
                CitiesList = await AppContext.Current.GetCitysAsync();
                BanksList = await AppContext.Current.GetBanksAsync();
                _userRight = AppContext.Current.GetUserRight();
                // When the "CreateNewCompnay" flag is not set, the form edits the context's
                // current company instead of the blank one built by the constructor.
                if (!AppContext.Items.Get<bool>("CreateNewCompnay"))
                {
                    Company = AppContext.Current.Company;
                    Exercice = AppContext.Current.Exercice;
                    // Fetches the logo into the local uploads folder in the background. LogoPath
                    // switches to the local copy only after the download completes.
                    Task.Run(async () =>
                    {
                        if (!string.IsNullOrEmpty(_company.LogoUrl))
                        {
                            await Helper.FileHelper.GetUploadsFileIfNotExist(_company.LogoUrl, "Company");
                            LogoPath = Constant.UploadsFolder + "Company\\" + _company.LogoUrl;
                        }
                        return Task.FromResult(0);
                    });
                    var comapnyBanks = await AppContext.Current.GetCompanyBanksAsync();
                    CompanyBanksList = new ObservableCollection<CompanyBank>(comapnyBanks ?? new List<CompanyBank>());
                    // When no bank rows exist, one row is created from the company's own bank
                    // fields, but only if both an account number and a bank id are present.
                    if (CompanyBanksList.IsNullOrEmpty())
                    {
                        CompanyBanksList = CompanyBanksList;
                        if (!string.IsNullOrEmpty(AccountNumber) && BankId.HasValue)
                        {
                            CompanyBanksList.Add(new CompanyBank()
                            {
                                Id = Guid.NewGuid(),
                                BankId = BankId.Value,
                                AccountNumber = AccountNumber,
                                Agency = Agency
                            });
                        }
                    }
                }
                // The flag is removed after use, so it affects only this one opening of the form.
                if (AppContext.Items.ContainsKey("CreateNewCompnay"))
                {
                    AppContext.Items.Remove("CreateNewCompnay");
                }
                // Setting SelectedCity triggers LoadMunicipalities for that city.
                if (Company.Municipality != null)
                {
                    SelectedCity = Company.Municipality.City;
                }
            }
            catch (Exception ex) { Logger.TraceLog(Constant.Project, ex); }
        }
        /// <summary>
        /// Starts with a blank company: LegalForm COMPANY, LegalStatusId AUTRE and an empty
        /// exercise, so bindings read valid values before any load.
        /// </summary>
        public CompanyViewModel()
        {
            _company = new Company()
            {
                LegalForm = LegalFormEnum.COMPANY,
                LegalStatusId = LegalStatusEnum.AUTRE,
                Exercice = new CompanyExercice()
            };
        }
        public CompanyViewModel(Company company)
        {
            _company = company;
        }
        #region Methods
        /// <summary>
        /// After the user confirms, the open tabs marked CanCloseAfterChange are closed whether or
        /// not the server reported success. Errors are logged and shown to the user.
        /// </summary>
        private async void Delete(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("Êtes-vous sûr de vouloir supprimer ce dossier ?"))
                {
                    if (await AppContext.Current.DeleteCompanyAsync(Id))
                    {
                        Utility.AlerteSuccess("L'opération a bien réussi");
                    }
                    var tabs = AppContext.AppViewModel.Tabs.Where(a => a.CanCloseAfterChange).ToList();
                    foreach (var item in tabs)
                    {
                        item.Close(false);
                    }
                }
            }
            catch (Exception ex) { Logger.TraceLog(Constant.Project, ex); Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!"); }
        }

        /// <summary>
        /// Steps run in order. The logo id is generated before saving so the new LogoUrl is stored
        /// with the company, and the company is saved before the removed banks are deleted.
        /// </summary>
        public override async Task Save()
        {
            try
            {
                if (IsLogoChanged)
                {
                    _company.LogoUrl = Helper.FileHelper.GenrateId(LogoPath);
                }
                // Zero or less leaves the exercise's current period unchanged.
                if (SelectedMoins > 0)
                {
                    Company.Exercice.CurrentPeriod = (MonthsEnum)SelectedMoins;
                }
                // Sends the full bank list with the company; a null collection sends null.
                _company.CompanyBanks = CompanyBanksList?.ToList();
                var company = await AppContext.Current.SaveCompanyAsync(_company);
                if (!_removeCompanyBanks.IsNullOrEmpty())
                {
                    foreach (var item in _removeCompanyBanks)
                    {
                        await AppContext.Current.DeleteCompanyBankAsync(item.Id);
                    }
                }
                // A null result means the save failed, so no refresh, upload or success message
                // happens. HasChanged stays true and Save stays enabled.
                if (company != null)
                {
                    Id = company.Id;
                    // Reloads the company, the first setting profile and a period from the server
                    // so the rest of the application sees the saved state.
                    AppContext.Current.Company = (await AppContext.Current.GetCompanysAsync(company.Id)).FirstOrDefault();
                    AppContext.Current.SettingProfile = (await AppContext.Current.GetSettingProfilesAsync()).FirstOrDefault();
                    AppContext.Current.Period = (await AppContext.Current.GetCompanyExercicePeriodsAsync(null, true)).FirstOrDefault();
                    // The file is uploaded under the generated LogoUrl in the "Company" folder,
                    // and only for a real file, not the placeholder.
                    if (IsLogoChanged && LogoPath != Constant.NoImagePath)
                    {
                        FileTransferRequest createdFile = new FileTransferRequest()
                        {
                            FileName = _company.LogoUrl,
                            Folder = "Company",
                            Content = File.ReadAllBytes(LogoPath)
                        };
                        await AppContext.Current.SendFile(createdFile);
                    }
                    AppContext.AppViewModel?.UpdateInfos();
                    Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.");
                    HasChanged = false;
                }
            }
            catch (Exception ex) { Logger.TraceLog(Constant.Project, ex); }
        }

        /// <summary>
        /// Command entry point for SaveCommand; it awaits the task-returning overload.
        /// </summary>
        public async override void Save(object obj)
        {
            await Save();
        }
        /// <summary>
        /// Not awaited by SelectedCity. The list is replaced when the fetch finishes, and that also
        /// re-raises MunicipalityId.
        /// </summary>
        private async void LoadMunicipalities(Guid cityId)
        {
            MunicipalitiesList = await AppContext.Current.GetMunicipalitiesAsync(cityId);
        }
        #endregion
    }

}
