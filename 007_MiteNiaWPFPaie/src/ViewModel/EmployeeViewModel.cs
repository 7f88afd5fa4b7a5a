/*
 * Backs an editable employee record in the payroll WPF client. It wraps one Employee entity,
 * exposing its fields as bindable properties with DataAnnotations rules. It also keeps an
 * EmployeeBulletin that holds the simulated pay figures. Initialize builds the commands, takes the
 * employee and a callback from the passed items, and starts LoadDataAsync. That method fills the
 * lookup lists, tags and holidays, then calls LoadVariablesAsync to build VariableList, the rows
 * of bonuses, contributions and tax. DoCalculate picks SimulatePermanentsNetSalary or
 * SimulateOccasionnelsNetSalary by AppHelper.IsIntern or IsOccasional, and both rewrite Bulletin,
 * NetSalary and VariableList. Save validates through Errors, persists the employee and its holiday
 * exercise, then broadcasts through EmployeeEventDispatcher; New and Navigate offer that save
 * before they swap records.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Events;
using MiteNia.WPF.Paie.Events.Args;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace MiteNia.WPF.Paie.ViewModel
{
    /// <summary>
    /// Most properties read and write straight through to _employee, so _employee must not be null.
    /// The constructor creates one, and the Employee setter ignores null.
    /// </summary>
    public class EmployeeViewModel : ViewModelBase, ISearchableItem
    {

        /// <summary>
        /// Ids of the first, previous, next and last employees around the current one.
        /// LoadVariablesAsync refetches them for the current Id, and the four navigation commands
        /// read them.
        /// </summary>
        Navigation _navigation;
        /// <summary>
        /// Backing entity for nearly every bound property. It is replaced by the Employee setter,
        /// by the second constructor without any change notification, and by Initialize when the
        /// items carry "SelectedEmployee".
        /// </summary>
        Employee _employee;
        /// <summary>
        /// Pay figures of the current simulation. The Bulletin getter creates it lazily.
        /// LoadVariablesAsync resets it to a new bulletin, and SimulatePermanentsNetSalary replaces
        /// it with the calculator's bulletin.
        /// </summary>
        EmployeeBulletin _bulletin;
        List<DSelectItem> _holidayTypesList;
        List<DSelectItem> _situationList;
        List<EmployeeTagViewModel> _tags;
        City _selectedCity;
        /// <summary>
        /// Holiday rows of this employee, loaded in LoadDataAsync. TakenCurrentMonths sums over
        /// them.
        /// </summary>
        ObservableCollection<EmployeeBulletinHolidayViewModel> _holidayList;
        List<Bank> _banksList;
        List<PaymentMethod> _paymentMethodList;
        /// <summary>
        /// Set by SelectLogo and DeleteImage. Save uses it to rebuild _employee.PhotoUrl from
        /// PhotoPath instead of keeping the stored value.
        /// </summary>
        bool IsPhotoChanged = false;
        /// <summary>
        /// Path shown as the photo. It is Constant.NoImagePath, a file picked in SelectLogo, or
        /// Constant.UploadsFolder joined with the stored PhotoUrl.
        /// </summary>
        string _photoPath;
        /// <summary>
        /// 0 means the salary is entered as a net amount; any other value means it is entered as a
        /// base amount. It is only read and written through SalaryType.
        /// </summary>
        int _salaryType;
        bool _isSelected;
        string _tagsText;
        /// <summary>
        /// Filled at the start of LoadDataAsync, so it holds the enum's default until then. The
        /// command predicates read it at evaluation time, so they pick up the loaded right later.
        /// </summary>
        AccessTypeEnum _userRight;
        #region Actions
        public RelayCommand NewCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand DeleteCommand { get; set; }
        public RelayCommand CalculateCommand { get; set; }
        public RelayCommand BulletinCommand { get; set; }
        public RelayCommand LoanCommand { get; set; }
        public RelayCommand BrowseCommand { get; set; }
        public RelayCommand FirstCommand { get; set; }
        public RelayCommand PreviousCommand { get; set; }
        public RelayCommand NextCommand { get; set; }
        public RelayCommand LastCommand { get; set; }
        public RelayCommand DocCommand { get; set; }
        public RelayCommand ExtendCommand { get; set; }
        public RelayCommand DeleteImageCommand { get; set; }
        public RelayCommand PrintCommand { get; set; }
        #endregion
        #region Properties
        public List<DSelectItem> FamilySituationsList { get; set; }
        public List<DSelectItem> CategorieList { get; set; }
        public List<DSelectItem> ContractsList { get; set; }
        public EmployeeExerciceHolidayViewModel EmployeeExerciceHolidays { get; set; }
        /// <summary>
        /// Does the net and base salary computations for AppHelper.IsIntern employees. It is
        /// created once in the parameterless constructor, so every instance has one.
        /// </summary>
        private readonly Helper.SalaryCalculator _salaryCalculator;
        
        public string TagsText { get => _tagsText; set { _tagsText = value; RaisePropertyChanged(); } }
        public bool IsSelected { get => _isSelected; set { _isSelected = value; RaisePropertyChanged(); } }
        public Navigation Navigation { get => _navigation; set { _navigation = value; RaisePropertyChanged(); } }
        public List<DSelectItem> SituationList { get => _situationList; set { _situationList = value; RaisePropertyChanged(nameof(SituationList), true); } }
        List<EmployeeRegime> _regimesList;
        public List<EmployeeRegime> RegimesList { get => _regimesList; set { _regimesList = value; RaisePropertyChanged(); } }

        public List<EmployeeTagViewModel> Tags { get => _tags; set { _tags = value; RaisePropertyChanged(nameof(Tags), true); } }
        EmployeeTagViewModel _selectedTag;
        /// <summary>
        /// Each assignment flips Selected on the given tag, so picking a tag toggles it in or out.
        /// No change is raised for SelectedTag itself. The flip triggers Tags_PropertyChanged,
        /// which rebuilds TagsText.
        /// </summary>
        public EmployeeTagViewModel SelectedTag { get => _selectedTag;
            set
            {
                _selectedTag = value;
                if (_selectedTag != null)
                    _selectedTag.Selected = !_selectedTag.Selected;
            }
        }
        /// <summary>
        /// These list properties return a lazily created empty list instead of null. Their setters
        /// ignore null, so a fetch that returns null keeps the previous list.
        /// </summary>
        public List<PaymentMethod> PaymentMethodList { get => _paymentMethodList ?? (_paymentMethodList = new List<PaymentMethod>()); set { if (value != null) { _paymentMethodList = value; RaisePropertyChanged(); } } }
        public List<DSelectItem> HolidayTypesList { get => _holidayTypesList ?? (_holidayTypesList = new List<DSelectItem>()); set { _holidayTypesList = value; RaisePropertyChanged(nameof(HolidayTypesList), true); } }
        public List<Bank> BanksList { get => _banksList ?? (_banksList = new List<Bank>()); set { if (value != null) { _banksList = value; RaisePropertyChanged(); } } }
        /// <summary>
        /// VariableList rows are the simulation lines: indemnities and bonuses, social
        /// organizations, CNSS, AMO, seniority and income tax. The list is replaced, not only
        /// mutated, after each recalculation, so bindings are notified through the setter.
        /// </summary>
        private List<VariableViewModel> _variableList { get; set; }
        public List<VariableViewModel> VariableList { get => _variableList ?? (_variableList = new List<VariableViewModel>()); set { if (value != null) { _variableList = value; RaisePropertyChanged(nameof(VariableList), true); } } }

        /// <summary>
        /// Unlike the lists above, these stay null until LoadDataAsync assigns them, and their
        /// public setters also ignore null.
        /// </summary>
        private List<City> _citiesList { get; set; }
        private List<Municipality> _municipalitiesList { get; set; }
        private List<Function> _functionsList { get; set; }
        private List<Departement> _departementsList { get; set; }
        /// <summary>
        /// First row returned by GetSettingBasissAsync, loaded at the end of LoadDataAsync. It is
        /// null while the constructor runs, so NewEmployee sets NumberOfHolidayPeerMounths to 0 at
        /// that point.
        /// </summary>
        private SettingBasis SettingBasis { get; set; }


        /// <summary>
        /// Assigned asynchronously by LoadMunicipalities after a city is chosen. It also raises
        /// MunicipalityId, so bindings on the selected municipality are re-read once the new items
        /// exist.
        /// </summary>
        public List<Municipality> MunicipalitiesList { 
            get => _municipalitiesList; 
            set
            { 
                if (value != null) 
                {
                    _municipalitiesList = value;
                    RaisePropertyChanged(nameof(MunicipalitiesList), true);
                    RaisePropertyChanged(nameof(MunicipalityId), true);
                } 
            } 
        }
        public List<Function> FunctionsList { get => _functionsList; set { if (value != null) { _functionsList = value; RaisePropertyChanged(nameof(FunctionsList), true); } } }

        public List<Departement> DepartementsList { get => _departementsList; set { if (value != null) { _departementsList = value; RaisePropertyChanged(nameof(DepartementsList), true); } } }

        /// <summary>
        /// Messages of the DataAnnotations rules the properties break, by property name.
        /// </summary>
        public Dictionary<string, string> Errors
        {
            get
            {
                // Because validateAllProperties is true, every attribute (MinLength, Phone,
                // EmailAddress, RegularExpression, MaxLength) is checked, not just Required.
                // Results are grouped by their first member name, or an empty key when none is
                // given. Several messages for one property are joined with a newline. The whole
                // validation reruns on each read of Errors.
                var results = new List<ValidationResult>();
                Validator.TryValidateObject(this, new ValidationContext(this), results, true);
                return results.GroupBy(a => a.MemberNames.FirstOrDefault() ?? string.Empty)
                    .ToDictionary(g => g.Key, g => string.Join("\n", g.Select(a => a.ErrorMessage)));
            }
        }
        public Employee Employee {
            get
            {
                return _employee;
            }

            set
            {
                if (value != null)
                {
                    _employee = value;
                    // An empty property name tells WPF bindings that every property changed. This
                    // is needed because almost all properties read the replaced _employee.
                    RaisePropertyChanged(string.Empty, true);
                }
            }
        }
        public List<City> CitiesList
        {
            get
            {
                return _citiesList;
            }

            set
            {
                if (value != null)
                {
                    _citiesList = value;
                    RaisePropertyChanged(nameof(CitiesList), true);
                }
            }
        }
        public City SelectedCity
        {
            get
            {
                return _selectedCity;
            }

            // A null city is ignored. A non-null one loads its municipalities. LoadVariablesAsync
            // passes a City carrying only Id, which is enough here because only value.Id is used.
            set
            {
                if (value != null)
                {
                    _selectedCity = value;
                    RaisePropertyChanged(nameof(SelectedCity), true);

                    // LoadMunicipalities is async void, so the setter returns before
                    // MunicipalitiesList is replaced.
                    LoadMunicipalities(value.Id);
                }
            }
        }
        public object Gender 
        { 
            // Returns "M" for MALE and "F" for every other SexeId. The setter compares
            // value.ToString() with "M", so any other non-null value stores FEMALE, and null is
            // ignored.
            get => _employee.SexeId == EmployeeSexeEnum.MALE ? "M" : "F";
            set
            {
                if (value != null)
                {
                    _employee.SexeId = value.ToString()== "M"? EmployeeSexeEnum.MALE: EmployeeSexeEnum.FEMALE;
                    RaisePropertyChanged(); 
                }
            } 
        }
        public string SalaryType
        {
            // Any _salaryType other than 0 reads as "Base". The setter stores 0 only for "Net" and
            // 1 for anything else, and null is ignored. Initialize sets "Base"; DoCalculate
            // derives BaseSalary from NetSalary only when this is not "Base".
            get => _salaryType == 0 ?  "Net":"Base";
            set
            {
                if (value != null)
                {
                    _salaryType = value.ToString() == "Net" ? 0 : 1;
                    RaisePropertyChanged(nameof(SalaryType), true);
                }
            }
        }

        /// <summary>
        /// A second view on the same SexeId as Gender. Its setter raises only IsMale, not Gender.
        /// </summary>
        public bool IsMale
        {
            get
            {
                return _employee.SexeId == EmployeeSexeEnum.MALE;
            }

            set
            {
                _employee.SexeId = value ? EmployeeSexeEnum.MALE : EmployeeSexeEnum.FEMALE;
                RaisePropertyChanged();
            }
        }
        public EmployeeBulletin Bulletin
        {
            get
            {
                // Never returns null: a missing bulletin is replaced by a new empty one on read.
                return _bulletin ?? (_bulletin = new EmployeeBulletin());
            }

            set
            {
                // Null is accepted here, and the next read then creates an empty bulletin.
                // TotalWageShare and TotalEmployerContribution read through Bulletin, so they are
                // raised whenever the object changes.
                _bulletin = value;
                RaisePropertyChanged(nameof(Bulletin), true);
                RaisePropertyChanged(nameof(TotalWageShare), true);
                RaisePropertyChanged(nameof(TotalEmployerContribution), true);
            }
        }
        public Guid Id
        {
            get
            {
                return _employee.Id;
            }

            set
            {
                _employee.Id = value;
                RaisePropertyChanged();
            }
        }
        public string Number 
        { 
            // Before the server assigns a number, the Id is shown instead. For a new employee that
            // is the all-zero Guid text.
            get => string.IsNullOrEmpty(_employee.Number) ? Id.ToString() : _employee.Number;
            set
            {
                _employee.Number = value;
                RaisePropertyChanged();
            } 
        }
        /// <summary>
        /// MinLength accepts null, so an empty first name passes. "A" fails and "Al" passes.
        /// </summary>
        [MinLength(2, ErrorMessage = "- Le nombre des caractères de champ 'Prénom' doit être supérieur ou égale à 2.")]
        public string FirstName
        {
            get
            {
                return _employee.FirstName;
            }

            set
            {
                _employee.FirstName = value;
                RaisePropertyChanged();
            }
        }

        [MinLength(2, ErrorMessage = "- Le nombre des caractères de champ 'Nom' doit être supérieur ou égale à 2.")]
        public string LastName
        {
            get
            {
                return _employee.LastName;
            }

            set
            {
                _employee.LastName = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The setter discards its value, so FullName only mirrors FirstName and LastName. A null
        /// part leaves a bare space on one side.
        /// </summary>
        public string FullName
        {
            get
            {
                return _employee.FirstName + " " + _employee.LastName;
            }

            set
            {
            }
        }
        public string AdresseLine1
        {
            get
            {
                return _employee.AdresseLine1;
            }

            set
            {
                _employee.AdresseLine1 = value;
                RaisePropertyChanged();
            }
        }
        public string AdresseLine2
        {
            get
            {
                return _employee.AdresseLine2;
            }

            set
            {
                _employee.AdresseLine2 = value;
                RaisePropertyChanged();
            }

        }
        /// <summary>
        /// Null is ignored, so clearing the selection in the view does not clear the stored
        /// municipality.
        /// </summary>
        public Guid? MunicipalityId
        {
            get
            {
                return _employee.MunicipalityId;
            }

            set
            {
                if (value != null)
                {
                    _employee.MunicipalityId = value;
                    RaisePropertyChanged();
                }
            }
        }
        public Municipality Municipality
        {
            get
            {
                return _employee.Municipality;
            }

            set
            {
                _employee.Municipality = value;
                RaisePropertyChanged();
            }
        }
        public string Zip
        {
            get
            {
                return _employee.Zip;
            }

            set
            {
                _employee.Zip = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The setter turns an empty string into null. DataAnnotations validators treat null as
        /// valid, so a cleared field does not raise the Phone error.
        /// </summary>
        [Phone(ErrorMessage = "- Le Tél est invalide.")]
        public string Phone
        {
            get
            {
                return _employee.Phone;
            }

            set
            {
                _employee.Phone = value == string.Empty ? null : value;
                RaisePropertyChanged();
            }
        }
        public Guid? FunctionId 
        { 
            get
            {
                return _employee.FunctionId;
            }

            set
            {
                _employee.FunctionId = value;
                RaisePropertyChanged(); 
            } 
        }


        public Function Function
        {
            get
            {
                return _employee.Function;
            }

            set
            {
                _employee.Function = value;
                RaisePropertyChanged();
            }
        }

        public DateTime? BirthDate
        {
            get
            {
                return _employee.BirthDate;
            }

            set
            {
                _employee.BirthDate = value;
                RaisePropertyChanged();
            }
        }
        public DateTime? EntryDate
        {
            get
            {
                return _employee.EntryDate;

            }

            set
            {
                _employee.EntryDate = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(Seniority));
            }
        }

        public DateTime? IssuedDate
        {
            get
            {
                return _employee.IssuedDate;
            }

            set
            {
                _employee.IssuedDate = value;
                RaisePropertyChanged();
            }
        }
        public DateTime? ReleaseDate
        {
            get
            {
                return _employee.ReleaseDate;
            }

            set
            {
                _employee.ReleaseDate = value;
                RaisePropertyChanged();
            }
        }

        public string Nationality
        {
            get
            {
                return _employee.Nationality;
            }

            set
            {
                _employee.Nationality = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A CIN of 9 or more characters produces this message in Errors and blocks Save. An empty
        /// value is stored as null and passes.
        /// </summary>
        [MaxLength(8, ErrorMessage = "- Le nombre des caractères de champ 'CIN' doit être inférieur ou égale à 8.")]
        public string CIN
        {
            get
            {
                return _employee.CIN;
            }

            set
            {
                _employee.CIN = value == string.Empty ? null : value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Together these rules accept 1 to 9 digits. "123456789" passes, "1234567890" fails
        /// MaxLength, and "12A" fails the pattern.
        /// </summary>
        [MaxLength(9, ErrorMessage = "- Le nombre des chiffres de champ 'CNSS' doit être inférieur ou égale à 9.")]
        [RegularExpression("^[0-9]{1,20}$", ErrorMessage = "- N° CNSS n'est pas valide, doit être  que des chiffres")]
        public string CNSS
        {
            get
            {
                return _employee.CNSS;
            }

            set
            {
                _employee.CNSS = value == string.Empty ? null : value;
                RaisePropertyChanged();
            }
        }

        public string PoliceNumber
        {
            get
            {
                return _employee.PoliceNumber;
            }

            set
            {
                _employee.PoliceNumber = value;
                RaisePropertyChanged();
            }
        }
        public string CENumber
        {
            get
            {
                return _employee.CENumber;
            }

            set
            {
                _employee.CENumber = value;
                RaisePropertyChanged();
            }
        }
        public string PPRNumber
        {
            get
            {
                return _employee.PPRNumber;
            }

            set
            {
                _employee.PPRNumber = value;
                RaisePropertyChanged();
            }
        }
        public int ChildrenNumber
        {
            get
            {
                return _employee.ChildrenNumber;
            }

            set
            {
                _employee.ChildrenNumber = value;

                if(_employee.FamilySituationId == FamilySituationEnum.MARRIED)
                    DeductionsNumber= value += 1;

                RaisePropertyChanged();
            }
        }

        public int DeductionsNumber
        {
            get
            {
                return _employee.DeductionsNumber;
            }

            set
            {
                _employee.DeductionsNumber = value;
                RaisePropertyChanged();
            }
        }

        public int? PaymentTypeId
        {
            get
            {
                // The int and enum casts pass null through in both directions, so an empty
                // combobox stores null.
                return (int?)_employee.PaymentTypeId;
            }

            set
            {
                _employee.PaymentTypeId = (PaymentTypeEnum?)value;
                RaisePropertyChanged();
            }
        }

        public bool IsTimetable
        {
            get
            {
                return _employee.IsTimetable;
            }

            set
            {
                _employee.IsTimetable = value;
                RaisePropertyChanged();
            }
        }

        public string Seniority
        {
            get
            {
                // The check uses the EntryDate property, which reads _employee.EntryDate, so both
                // names refer to the same value.
                if(EntryDate != null)
                {
                    // Item1 is the whole years and Item2 the remaining months between the entry
                    // date and today. Any third part of the tuple is not shown.
                    var diffYears = IRHelper.DifferenceInYearsMonthsDays(_employee.EntryDate, DateTime.Today);
                    var year = diffYears.Item1; //Year
                    var months = diffYears.Item2; //Month
                    // The plural "s" appears only above one year. For example, 2 years and 3
                    // months at a rate of 5 gives "2 ans 3 mois -> 5.00%", and 1 year with 0
                    // months gives "1 an  -> …".
                    var ys = year > 1 ? "s" : string.Empty; //years

                    var ms = months > 0 ? $"{months} mois" : string.Empty; //months
                    string rate = IRHelper.GetEmployeeSeniorityRate(EntryDate.Value).ToString("0.00");
                    return $"{year} an{ys} {ms} -> {rate}%";
                }
                else
                {
                    return string.Empty;
                }

            }
        }
        public double TaxableNetSalary
        {
            // These four properties forward to Bulletin. After Bulletin is replaced, they show the
            // new bulletin's values, and values written to the old one are lost.
            get { return Bulletin.TaxableNetSalary; }
            set
            {
                Bulletin.TaxableNetSalary = value;
                RaisePropertyChanged();
            }
        }
        public double SeniorityAmount
        {
            get { return Bulletin.SeniorityAmount; }
            set
            {
                Bulletin.SeniorityAmount = value;
                RaisePropertyChanged();
            }
        }
        public double TotalWageShare
        {
            get { return Bulletin.TotalWageShare; }
            set
            {
                Bulletin.TotalWageShare = value;
                RaisePropertyChanged();
            }
        }
        public double TotalEmployerContribution
        {
            get { return Bulletin.TotalEmployerContribution; }
            set
            {
                Bulletin.TotalEmployerContribution = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A computed sum with no setter. For example, an employer contribution of 1000, a wage
        /// share of 500 and a net of 3000 give 4500. SimulatePermanentsNetSalary raises it after
        /// recalculating.
        /// </summary>
        public double TotalCost => TotalEmployerContribution + TotalWageShare + NetSalary;
        public double Allowances
        {
            get
            {
                return _employee.Allowances;
            }
            set
            {
                _employee.Allowances = value;
                RaisePropertyChanged();
            }
        }

        [EmailAddress(ErrorMessage = "- Entrez une adresse valide. Exemple : contact@nom.com.")]
        public string Email
        {
            get
            {
                return _employee.Email;
            }

            set
            {
                _employee.Email = value == string.Empty ? null : value;
                RaisePropertyChanged();
            }
        }

        [Phone(ErrorMessage = "- Le Tél Mobile est invalide.")]
        public string Mobile
        {
            get
            {
                return _employee.Mobile;
            }

            set
            {
                _employee.Mobile = value == string.Empty ? null : value;
                RaisePropertyChanged();
            }
        }

        [Phone(ErrorMessage = "- Le Fax Mobile est invalide.")]
        public string Fax
        {
            get
            {
                return _employee.Fax;
            }

            set
            {
                _employee.Fax = value == string.Empty ? null : value;
                RaisePropertyChanged();
            }
        }
        public double ProfessionalAbatementFee
        {
            get
            {
                return _employee.ProfessionalAbatementFee;
            }
            set
            {
                _employee.ProfessionalAbatementFee = value;
                RaisePropertyChanged();
            }
        }

        public Guid? DepartementId
        {
            get
            {
                return _employee.DepartementId;
            }
            set
            {
                _employee.DepartementId = value;
                RaisePropertyChanged();
            }
        }

        public Departement Departement
        {
            get
            {
                return _employee.Departement;
            }
            set
            {
                _employee.Departement = value;
                RaisePropertyChanged();
            }
        }
        public Guid CompanyId
        {
            get
            {
                return _employee.CompanyId;
            }
            set
            {
                _employee.CompanyId = value;
                RaisePropertyChanged();
            }
        }

        public string TaxIdentifier
        {
            get
            {
                return _employee.TaxIdentifier;
            }
            set
            {
                _employee.TaxIdentifier = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Changing the family situation does not recompute DeductionsNumber; only the
        /// ChildrenNumber setter does that.
        /// </summary>
        public int? FamilySituationId { get => (int?)_employee.FamilySituationId; set { _employee.FamilySituationId = (FamilySituationEnum?)value; RaisePropertyChanged(); } }

        public int? ContratTypeId { get => (int?)_employee.ContratTypeId; set { _employee.ContratTypeId = (EmployeeContratTypeEnum?)value; RaisePropertyChanged(); } }
        public Guid SettingProfileId { get => _employee.SettingProfileId; set { _employee.SettingProfileId = value; RaisePropertyChanged(); } }

        public double GrossSalary { get => Bulletin.GrossSalary; set { Bulletin.GrossSalary = value; RaisePropertyChanged(); } }
        /// <summary>
        /// NetSalary lives on the employee while GrossSalary lives on the bulletin. Replacing
        /// Bulletin therefore resets GrossSalary but leaves NetSalary unchanged.
        /// </summary>
        public double NetSalary { get => _employee.NetSalary; set { _employee.NetSalary = value; RaisePropertyChanged(); } }
        public double BaseSalary
        {
            get
            {
                return _employee.BaseSalary;
            }
            set
            {
                _employee.BaseSalary = value;
                RaisePropertyChanged();
            }
        }


        public Guid? BankId
        {
            get
            {
                return _employee.BankId;
            }
            set
            {
                _employee.BankId = value;
                RaisePropertyChanged();
            }
        }
        public string Agency
        {
            get
            {
                return _employee.Agency;
            }
            set
            {
                _employee.Agency = value;
                RaisePropertyChanged();
            }
        }

        public string Account
        {
            get
            {
                return _employee.Account;
            }
            set
            {
                _employee.Account = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// True when no regime is chosen or when the "Personnalisé" placeholder with Guid.Empty,
        /// added in LoadDataAsync, is selected. RegimeId raises this property whenever it changes.
        /// </summary>
        public bool EnableProFees => RegimeId.GetValueOrDefault() == Guid.Empty;
        public Guid? RegimeId
        {
            get => _employee.RegimeId;
            set
            {
                // Guid.Empty is kept here while editing. Save turns it back into null before
                // persisting.
                _employee.RegimeId = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(EnableProFees));
            }
        }
        public string Domicile
        {
            get
            {
                return _employee.Domicile;
            }
            set
            {
                _employee.Domicile = value;
                RaisePropertyChanged();
            }
        }
        public Guid? PaymentMethodId
        {
            get
            {
                return _employee.PaymentMethodId;
            }
            set
            {
                _employee.PaymentMethodId = value;
                RaisePropertyChanged();
            }
        }
        public int? PaymentDay
        {
            get
            {
                return _employee.PaymentDay;
            }
            set
            {
                _employee.PaymentDay = value;
                RaisePropertyChanged();
            }
        }
        public int? SituationId
        {
            get
            {
                return (int?)_employee.SituationId;
            }
            set
            {
                _employee.SituationId = (EmployeeSituationEnum?)value;
                RaisePropertyChanged();
            }
        }
        public string PhotoPath
        {
            get
            {
                return _photoPath;
            }
            set
            {
                _photoPath = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// TakenCurrentMonths is computed from this list, so it is raised with every replacement.
        /// Items added to the collection later do not raise it.
        /// </summary>
        public ObservableCollection<EmployeeBulletinHolidayViewModel> HolidayList { get => _holidayList ?? (_holidayList = new ObservableCollection<EmployeeBulletinHolidayViewModel>()); set { _holidayList = value; RaisePropertyChanged(nameof(HolidayList), true); RaisePropertyChanged(nameof(TakenCurrentMonths), true); } }
        public double TakenCurrentMonths
        {
            get
            {
                var days = 0.0;
                foreach (var item in HolidayList)
                {
                    // A Morning or Afternoon entry counts as half a day, whatever its dates.
                    if (item.Type == HolidayTypeEnum.Morning || item.Type == HolidayTypeEnum.Afternoon)
                    {
                        days += 0.5;
                        continue;
                    }

                    // Equal start and end count as one day. Otherwise the span is End minus Start,
                    // so a start on the 1st and an end on the 4th adds 3, and a time-of-day part
                    // can add fractions.
                    if (item.Start == item.End)
                    {
                        days += 1;
                        continue;
                    }

                    days += (item.End - item.Start).TotalDays;

                }

                return days;
            }
        }

        /// <summary>
        /// Only AccessTypeEnum.Full allows editing. Until LoadDataAsync reads the right, the enum's
        /// default value is compared.
        /// </summary>
        public bool EnableEdit => _userRight == AccessTypeEnum.Full;
        public double NumberOfHolidayPeerMounths
        {
            get
            {
                return _employee.NumberOfHolidayPeerMounths;
            }
            set
            {
                _employee.NumberOfHolidayPeerMounths = value;
                RaisePropertyChanged();
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// NewEmployee reads AppContext.Current.Company and SettingProfile, so both must be set
        /// before any instance is created.
        /// </summary>
        public EmployeeViewModel()
        {
            NewEmployee();
            Bulletin = new EmployeeBulletin();
            _salaryCalculator = new Helper.SalaryCalculator();
        }

        /// <summary>
        /// this() runs first and builds a default employee. The given one then replaces it
        /// silently, without the change notification the Employee setter would raise.
        /// </summary>
        public EmployeeViewModel(Employee _employee) : this()
        {
            this._employee = _employee;
        }
        #endregion

        #region Methods
        public override object Initialize(Dictionary<string, object> items)
        {
            // The placeholder image is shown first. LoadVariablesAsync swaps in the uploaded photo
            // when the employee has a PhotoUrl.
            PhotoPath = Constant.NoImagePath;
            base.Initialize(items);
            #region Actions
            // The CanExecute predicates are evaluated by the commands at query time. So rights,
            // HasChanged, Id and PhotoUrl read here reflect the current state, not the state at
            // construction.
            NewCommand = new RelayCommand(New, op => _userRight == AccessTypeEnum.Full);
            BrowseCommand = new RelayCommand(SelectLogo, op => _userRight == AccessTypeEnum.Full);
            SaveCommand = new RelayCommand(Save, param => HasChanged && EnableEdit);
            DeleteCommand = new RelayCommand(DoDelete, op => EnableEdit);
            CalculateCommand = new RelayCommand(DoCalculate);
            // The bulletin list and the certificates need a saved employee, detected by a
            // non-empty Id.
            BulletinCommand = new RelayCommand(Showbulletin,op=> Id != Guid.Empty);
            DocCommand = new RelayCommand(PrintDoc, op => Id != Guid.Empty);
            // Both image commands test the stored PhotoUrl, not PhotoPath, so a newly picked but
            // unsaved photo does not enable them.
            ExtendCommand = new RelayCommand(Extend, op => _employee.PhotoUrl != null);
            DeleteImageCommand = new RelayCommand(DeleteImage, op => _employee.PhotoUrl != null);

            #region Navigation -> First - Previous - Next - Last

            // Each move is disabled when Navigation is not loaded, when its target is Guid.Empty,
            // or when the target is already the current record. Navigate receives the command
            // parameter, such as "First", to choose the target.
            FirstCommand = new RelayCommand(
                Navigate,
                op => Navigation != null && Navigation.First != Guid.Empty
                    && Navigation.First != Id);
            PreviousCommand = new RelayCommand(
                Navigate,
                op => Navigation != null && Navigation.Previous != Guid.Empty
                    && Navigation.Previous != Id);

            NextCommand = new RelayCommand(
                Navigate,
                op => Navigation != null && Navigation.Next != Guid.Empty
                    && Navigation.Next != Id);
            LastCommand = new RelayCommand(
                Navigate,
                op => Navigation != null && Navigation.Last != Guid.Empty
                    && Navigation.Last != Id);
            #endregion
            PrintCommand = new RelayCommand(Print);
            // The employee is published in AppContext.Items under "SelectedEmployee" for the loan
            // dialog to read. ShowModal and HideModal bracket the blocking ShowDialog call.
            LoanCommand = new RelayCommand(
                    op =>
                    {
                        ShowModal();
                        Utility.Set(AppContext.Items, "SelectedEmployee", _employee);
                        var w = new LoanDialog();
                        w.ShowDialog();
                        HideModal();
                    },
                    op => Employee != null && Employee.Id != Guid.Empty
                );
            #endregion

            // The employee and callback come in through the shared items. They are removed
            // afterwards so a later Initialize with the same dictionary does not pick them up
            // again.
            if (Utility.Existe(items, "SelectedEmployee"))
                _employee = Utility.Get<Employee>(items, "SelectedEmployee");
            items.Remove("SelectedEmployee");

            if (Utility.Existe(items, "CallBack"))
                callback = Utility.Get<Action<object>>(items, "CallBack");
            items.Remove("CallBack");
            // Starts in base-salary entry mode, so DoCalculate does not derive BaseSalary from
            // NetSalary until the user switches to "Net".
            SalaryType = "Base";
            // Not awaited: Initialize returns this while the lists, tags, holidays and variables
            // are still loading.
            LoadDataAsync();

            return this;
        }
        /// <summary>
        /// The current view is closed first. The report model is stored in AppContext.Items before
        /// OpenCommand runs, so the viewer finds it when it opens. The simulation data is built
        /// from this view-model.
        /// </summary>
        private void Print(object obj)
        {
            CloseAction?.Invoke();
            Utility.Set(AppContext.Items, "ReportViewerViewModel", new ReportViewerViewModel
            {
                Title = "Aperçu - Simulation",
                TypeId = Guid.NewGuid(),
                EmbeddedResourceName = "Divers.simulation_01.rdlc",
                ReportDataTableList = new List<DataTable> { ReportHelper.GetSimulationData(this) }
            });
            AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
        }

        /// <summary>
        /// The viewer takes the path from AppContext.Items under "ImageViewerSelectedPath". A modal
        /// overlay covers the window while the dialog is open.
        /// </summary>
        private void Extend(object obj)
        {
            ShowModal();
            AppContext.Items.Add("ImageViewerSelectedPath", PhotoPath);
            var w = new ImageViewer();
            w.ShowDialog();
            HideModal();
        }
        
        /// <summary>
        /// This only resets the path to the placeholder. Save then rebuilds PhotoUrl from that
        /// path, because IsPhotoChanged is set.
        /// </summary>
        private void DeleteImage(object obj)
        {
            PhotoPath = Constant.NoImagePath;
            HasChanged = IsPhotoChanged = true;
        }

        /// <summary>
        /// The command parameter "Salary" sets isSalary; any other value passes false. Failures are
        /// only logged, with no message shown.
        /// </summary>
        private void PrintDoc(object name)
        {
            try
            {
                var isSalary = name.ToString() == "Salary";
                AppContext.Items["ReportViewerViewModel"] = new ReportViewerViewModel
                {
                    Title = "Aperçu - Attestation",
                    TypeId = Guid.NewGuid(),
                    EmbeddedResourceName = "Certificate.cr_certificate_model_01.rdlc",
                    ReportDataTableList = new List<DataTable> { ReportHelper.GetCertificateData(this, isSalary) }
                };
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, e);
            }
        }

        /// <summary>
        /// An unsaved change can be saved before a blank employee replaces the current one. If the
        /// user answers no, the edits are dropped. LoadVariablesAsync is not awaited, so the
        /// variable rows for the new record load afterwards.
        /// </summary>
        private async void New(object obj)
        {
            if (HasChanged && Utility.AlerteQuestion("Voulez-vous enregister les modifications ?"))
            {
                await Save();
            }

            NewEmployee();
            LoadVariablesAsync();
        }

        /// <summary>
        /// Defaults for a blank employee: monthly pay, permanent contract, male, working, a
        /// ProfessionalAbatementFee of 20, and the current company and setting profile. The holiday
        /// count falls back to 0 while SettingBasis is not yet loaded.
        /// </summary>
        private void NewEmployee()
        {
            Employee = new Employee
            {
                PaymentTypeId = PaymentTypeEnum.MONTHLY,
                ContratTypeId = EmployeeContratTypeEnum.PERMANENT,
                SexeId = EmployeeSexeEnum.MALE,
                CompanyId = AppContext.Current.Company.Id,
                ProfessionalAbatementFee = 20,
                SituationId = EmployeeSituationEnum.WORKING,
                SettingProfileId = AppContext.Current.SettingProfile.Id,
                NumberOfHolidayPeerMounths = this.SettingBasis?.NumberOfHolidayPeerMounths ?? 0
            };
        }

        /// <summary>
        /// The user confirms first. A false result from DeleteEmployeeAsync does nothing visible,
        /// while an exception is logged and reported.
        /// </summary>
        private async void DoDelete(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("Êtes-vous sûr de vouloir supprimer ce salarié ?"))
                {
                    var result = await AppContext.Current.DeleteEmployeeAsync(Id);

                    if (result)
                    {
                        // After a successful delete the tab is closed and the list screen is told
                        // through the employee events, as a save tells it.
                        AppContext.AppViewModel.SelectedTab.Close(true);

                        SPropertyInstanceManager<EmployeeEventDispatcher>.Instance.Dispatch(_employee, EventAction.Deleted);
                        Utility.AlerteSuccess("L'opération a bien réussi");
                    }
                }
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, e);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
        }

        /// <summary>
        /// Navigate is async void, so exceptions thrown after an await escape to the dispatcher and
        /// are not caught here. The Save() call is awaited, so the record fetch below starts
        /// only after the save has finished.
        /// </summary>
        private async void Navigate(object action)
        {
            // The loading indicator is shown before the save question, so it stays up while the
            // dialog waits for an answer.
            StartLoading();
            if (HasChanged && Utility.AlerteQuestion("Voulez-vous enregister les modifications ?"))
            {
                // As in New, this save is awaited, so the next record is fetched only after it.
                await Save();
            }

            // An action string other than the four names leaves the current employee in place, but
            // the variables are still reloaded.
            switch (action.ToString())
            {
                case "First":
                    // The id is passed as the fourth filter of GetEmployeesAsync. If nothing is
                    // found, FirstOrDefault gives null, which the Employee setter ignores, so the
                    // current record stays.
                    Employee = (await AppContext.Current.GetEmployeesAsync(null, null, Navigation.First, null, null, null, null, true)).FirstOrDefault();
                    break;
                case "Previous":
                    Employee = (await AppContext.Current.GetEmployeesAsync(null, null, Navigation.Previous, null, null, null, null, true)).FirstOrDefault();
                    break;
                case "Next":
                    Employee = (await AppContext.Current.GetEmployeesAsync(null, null, Navigation.Next, null, null, null, null, true)).FirstOrDefault();
                    break;
                case "Last":
                    Employee = (await AppContext.Current.GetEmployeesAsync(null, null, Navigation.Last, null, null, null, null, true)).FirstOrDefault();
                    break;
            }
            // LoadVariablesAsync is not awaited, so EndLoading runs while the variable rows and
            // Navigation are still being fetched.
            LoadVariablesAsync();
            EndLoading();
        }

        /// <summary>
        /// Uses the Windows Forms file dialog, limited to jpg, jpeg and png. Any exception from the
        /// dialog is swallowed, so nothing is shown or logged.
        /// </summary>
        private void SelectLogo(object obj)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog f = new System.Windows.Forms.OpenFileDialog();

                f.Filter = "Images|*.jpg;*.jpeg;*.png";
                f.ShowDialog();
                // A cancelled dialog leaves FileName empty, so PhotoPath and the change flags keep
                // their values.
                if (!string.IsNullOrEmpty(f.FileName))
                {
                    PhotoPath = f.FileName;
                    HasChanged = IsPhotoChanged = true;
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Opens the "Bulletin" screen on the most recent bulletin of this employee. With no
        /// bulletins, an error is shown and nothing opens.
        /// </summary>
        private async void Showbulletin(object obj)
        {
            var  blist = await AppContext.Current.GetEmployeeBulletinsAsync(employeeId: Id);
            if (blist == null || !blist.Any())
            {
                Utility.AlerteError("Cet employée n'a pas encore des bulletins de paie");
                return;
            }

            // Sorting by StartDate descending puts the latest period first. For example, bulletins
            // for months 3 and 4 of one year give the month 4 one.
            var bulletin = blist.OrderByDescending(a => a.StartDate).FirstOrDefault() ?? new EmployeeBulletin();
            Utility.Set(AppContext.Items, "SelectedEmployeeBulletin", bulletin);
            AppContext.AppViewModel?.OpenCommand?.Execute("Bulletin");
        }
        private async void DoCalculate(object obj)
        {
            // For AppHelper.IsIntern employees in net entry mode, the calculator first derives
            // BaseSalary and the variable rows from the entered net. The full simulation then runs
            // on that base, and SimulatePermanentsNetSalary is not awaited.
            if (AppHelper.IsIntern(Employee))
            {
                if (SalaryType != "Base")
                {
                    StartLoading();
                    var vm = await _salaryCalculator.CalculateBaseSalary(Employee, VariableList);
                    BaseSalary = vm.BaseSalary;
                    VariableList = vm.VariableList;
                    EndLoading();

                }
                SimulatePermanentsNetSalary();
            }
            else if (AppHelper.IsOccasional(Employee))
            {
                if (SalaryType != "Base")
                {
                    // Net entry is grossed up by dividing by one minus AppHelper.Percent(30). If
                    // that yields 0.30, a net of 700 gives a base of 1000.
                    BaseSalary = NetSalary * 1 / (1 - AppHelper.Percent(30));
                }
                SimulateOccasionnelsNetSalary();
            }
            // Marked as changed even when the employee fits neither category and nothing was
            // calculated.
            HasChanged = true;
        }

        private async void LoadDataAsync()
        {
            // The right is read before anything else, so EnableEdit and the command predicates
            // stop using the enum's default as early as possible.
            _userRight = AppContext.Current.GetUserRight();
            RaisePropertyChanged("EnableEdit", !HasChanged);

            FamilySituationsList = AppHelper.FamilySituationsList();
            CategorieList = AppHelper.GetListEmployeCategorie();
            ContractsList = AppHelper.GetListTypeContrats();

            #region Data list

            // The lookups are awaited one after another, so each list appears in the view as soon
            // as its call returns.
            CitiesList = await AppContext.Current.GetCitysAsync();
            FunctionsList = await AppContext.Current.GetFunctionsAsync();
            DepartementsList = await AppContext.Current.GetDepartementsAsync();
            BanksList = await AppContext.Current.GetBanksAsync();
            PaymentMethodList = await AppContext.Current.GetPaymentMethodsAsync();
            SituationList = AppHelper.GetEmployeeSituation();
            var l = await AppContext.Current.GetEmployeeRegimesAsync();
            RegimesList = l ?? new List<EmployeeRegime>();
            // A "Personnalisé" entry with Guid.Empty is put first, so an employee without a regime
            // has an item to select. Save maps that id back to null.
            RegimesList.Insert(0, new EmployeeRegime { Id = Guid.Empty, Name = "Personnalisé" });
            // A null RegimeId becomes Guid.Empty, which selects the placeholder and enables
            // ProfessionalAbatementFee through EnableProFees.
            RegimeId = RegimeId ?? Guid.Empty;

            var tags = await AppContext.Current.GetEmployeeTagsAsync() ?? new List<EmployeeTag>();

            Tags = tags
                .ConvertAll(a => new EmployeeTagViewModel(a));

            // Every selection flip on a tag rebuilds TagsText through Tags_PropertyChanged.
            Tags.ForEach(a => a.PropertyChanged += Tags_PropertyChanged);

            // Tags must be assigned before this call, because LoadVariablesAsync resets and
            // restores tag selection from _employee.Tags. The call is not awaited, so the holiday
            // loading below runs alongside it.
            LoadVariablesAsync();
            #endregion

            HolidayTypesList = AppHelper.GetHolidayTypes();

            var HList = await AppContext.Current.GetEmployeeBulletinHolidaysAsync(employeeId: Id);
            // A null result gives an empty collection, and each entity is wrapped in an
            // EmployeeBulletinHolidayViewModel. Replacing the list also raises TakenCurrentMonths.
            HolidayList = new ObservableCollection<EmployeeBulletinHolidayViewModel>(HList?.ConvertAll(a => new EmployeeBulletinHolidayViewModel(a)) ?? new List<EmployeeBulletinHolidayViewModel>());

            // When the employee has no holiday exercise yet, a new one tied to the current Id is
            // created, so Save always has one to persist.
            var emp_holiday_exercice = (await AppContext.Current.GetEmployeeExerciceHolidaysAsync(employeeId: Id)).FirstOrDefault() 
                ?? new EmployeeExerciceHoliday { EmployeeId = Id};
            EmployeeExerciceHolidays = new EmployeeExerciceHolidayViewModel(emp_holiday_exercice);
            RaisePropertyChanged(nameof(EmployeeExerciceHolidays), true);
            // Any edit of the holiday exercise marks the screen as changed, which enables
            // SaveCommand.
            EmployeeExerciceHolidays.PropertyChanged += (e, s) =>
            {
                HasChanged = true;
            };
            SettingBasis = (await AppContext.Current.GetSettingBasissAsync()).FirstOrDefault();

            if (Id == default)
            {

                // Falls back to 0 if no SettingBasis exists, because SettingBasis is null then.
                NumberOfHolidayPeerMounths = SettingBasis?.NumberOfHolidayPeerMounths ?? 0;
            }
        }
        /// <summary>
        /// Rebuilds TagsText from the selected tags in list order, joined by a comma and space. For
        /// example, selected tags "A" and "C" give "A, C", and none gives an empty string.
        /// </summary>
        private void Tags_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            var separator = ", ";
            TagsText = string.Join(separator, Tags?.Where(a => a.Selected)?.Select(a => a.Name)?.ToList()
                ?? new List<string>());

        }

        /// <summary>
        /// Variables are consructed at this level
        /// </summary>
        /// <returns></returns>
        private async Task LoadVariablesAsync()
        {

            // Rebuilds everything that depends on the current employee: city, photo, tag
            // selection, navigation and the VariableList rows. Callers usually do not await it.
            // Any exception is logged and the partial state is kept.
            try
            {
                #region Variables
                if (_employee != null)
                {
                    if (_employee.Municipality != null)
                    {
                        // Setting SelectedCity also loads that city's municipalities, so the
                        // municipality list matches the stored municipality.
                        SelectedCity = new City { Id = _employee.Municipality.CityId };
                    }

                    if (!string.IsNullOrEmpty(_employee.PhotoUrl))
                        PhotoPath = Constant.UploadsFolder + _employee.PhotoUrl;

                    // Every tag is cleared first, so tags left from the previously shown employee
                    // do not stay selected.
                    Tags.ForEach(a => a.Selected = false);
                    if (Tags != null && _employee.Tags != null && _employee.Tags.Any())
                    {
                        Tags.ForEach(a => a.Selected = _employee.Tags.Contains(a.Id));
                    }
                }

                // The previous record's figures are dropped before the new ones are computed.
                Bulletin = new EmployeeBulletin();
                Navigation = await AppContext.Current.GetEmployeeNavigation(Id);
                // The list is cleared in place; the rows are rebuilt below and then replaced by a
                // sorted copy.
                VariableList.Clear();

                var indeminityBounusList = await AppContext.Current.GetSettingIndemnityBonussAsync();
                var socialOrganizationsList = await AppContext.Current.GetSettingSocialOrganizationsAsync();

                // Saved AppHelper.IsIntern employees get a full row set. The calculator runs with
                // no variable list here, and its bulletin supplies the CNSS, AMO, seniority and
                // tax rows.
                if (AppHelper.IsIntern(Employee) && Id != Guid.Empty)
                {
                    var r = await _salaryCalculator.CalculateNetSalary(Employee, null);

                    if (r.EmployeeBulletin != null)
                    {
                        // The per-employee indemnity and social-organization rows are fetched for
                        // the id of the view-model's current Bulletin.
                        var socialOrganizationsListEmployeesList = await AppContext.Current.GetSettingSocialOrganizationEmployeesAsync(Bulletin.Id);
                        var indeminityBounusListEmployeesList = await AppContext.Current.GetSettingIndemnityBonusEmployeesAsync(Bulletin.Id);

                        VariableList.AddRange(indeminityBounusListEmployeesList.ConvertAll(a => new VariableViewModel(a)));
                        VariableList.AddRange(socialOrganizationsListEmployeesList.ConvertAll(o => new VariableViewModel(o)));
                        // Only edits to indemnity or bonus rows mark the screen as changed;
                        // contribution rows are not watched.
                        VariableList.Where(a => a.SettingIndemnityBonusEmployee != null).ToList()?.ForEach(i => i.PropertyChanged += (e, sender) =>
                        {
                            HasChanged = true;
                        });

                        if (r.EmployeeBulletin.Cnss != null)
                        {
                            // One CNSS row with the wage share and employer contribution that
                            // CalculationHelper derives from the bulletin's Cnss data.
                            VariableList.Add(new VariableViewModel(null, CalculationHelper.WageShare(r.EmployeeBulletin.Cnss), CalculationHelper.EmployerContribution(r.EmployeeBulletin.Cnss)));
                            // One AMO row. The employer side adds AmoEmployer and AmoSolidarity,
                            // so 40 and 10 give 50 against AmoWage.
                            VariableList.Add(new VariableViewModel(null, null, null, null, r.EmployeeBulletin.Cnss.AmoWage, r.EmployeeBulletin.Cnss.AmoEmployer + r.EmployeeBulletin.Cnss.AmoSolidarity));
                        }

                        VariableList.Add(new VariableViewModel(null, null, null, r.EmployeeBulletin.SeniorityAmount));
                    }

                    // Adds a zero-valued row for each configured indemnity, bonus or social
                    // organization the employee does not already have, so every option appears in
                    // the list.
                    InitVariablesIndeminityBounus(indeminityBounusList);
                    InitVariablesSocialOrganizations(socialOrganizationsList);

                    // The income-tax row is added only when a bulletin was returned.
                    if (r.EmployeeBulletin != null)
                        VariableList.Add(new VariableViewModel(r.EmployeeBulletin.IncomeTax));
                }
                else
                {
                    // Other employees that are already saved get a single row of 30 percent of
                    // BaseSalary, so a base of 3000 gives 900. New ones get zero-valued template
                    // rows for every configured option.
                    if (Id != Guid.Empty)
                    {
                        VariableList.Add(new VariableViewModel(Employee.BaseSalary * 30 / 100));
                    }
                    else
                    {
                        InitVariablesIndeminityBounus(indeminityBounusList);
                        InitVariablesSocialOrganizations(socialOrganizationsList);
                    }
                }

                // With a base salary, saved AppHelper.IsIntern employees are recalculated from the
                // rows just built, which replaces Bulletin and VariableList again.
                if (AppHelper.IsIntern(Employee) && Id != Guid.Empty && BaseSalary > 0)
                    await SimulatePermanentsNetSalary();

                lock (VariableList)
                {
                    // Rows are ordered by SalaryShare with the largest first. A copy is assigned
                    // so the setter notifies the view.
                    VariableList = VariableList.OrderByDescending(a => a.SalaryShare).ToList();
                }
                #endregion
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        private void InitVariablesSocialOrganizations(List<SettingSocialOrganization> SocialOrganizationsList)
        {
            // This query is lazy, so each Contains call re-reads VariableList and sees rows added
            // earlier in the loop. A duplicate id in the settings list therefore adds only one
            // row.
            var selectedSocialOrganizationsList = VariableList.Where(v => v.SettingSocialOrganizationEmployee != null).Select(a => a.SettingSocialOrganizationEmployee.SocialOrganizationId);
            // A null or empty settings list adds nothing.
            if (SocialOrganizationsList != null && SocialOrganizationsList.Count > 0)
            {
                foreach (var item in SocialOrganizationsList)
                {
                    if (!selectedSocialOrganizationsList.Contains(item.Id))
                    {
                        VariableList.Add(new VariableViewModel(new SettingSocialOrganizationEmployee
                        {
                            SocialOrganizationId = item.Id,
                            SettingSocialOrganization = item,
                            SalaryShare = 0
                        }));
                    }
                }
            }
        }

        private void InitVariablesIndeminityBounus(List<SettingIndemnityBonus> IndeminityBounusList)
        {
            // The same lazy lookup as in InitVariablesSocialOrganizations: ids the employee
            // already has, plus ones added during the loop, are skipped.
            var selectedIndemnityBonusList = VariableList.Where(v => v.SettingIndemnityBonusEmployee != null).Select(a=>a.SettingIndemnityBonusEmployee.IndemnityBonusId);
            if (IndeminityBounusList != null && IndeminityBounusList.Count > 0)
            {
                foreach (var item in IndeminityBounusList)
                {
                    if (!selectedIndemnityBonusList.Contains(item.Id))
                    {
                        VariableList.Add(new VariableViewModel(new SettingIndemnityBonusEmployee
                        {
                            IndemnityBonusId = item.Id,
                            SettingIndemnityBonus = item,
                            Value = 0
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Command entry point. The Task-returning Save does the work, and exceptions escaping it
        /// end up on the dispatcher because this method is async void.
        /// </summary>
        public override async void Save(object obj)
        {
            await Save();

        }

        public async override Task Save()
        {
            // Every path ends with EndLoading: the validation exit calls it itself, and the others
            // reach the call after the catch blocks.
            StartLoading();

            try
            {
                // Any validation message stops the save. The messages are concatenated, each
                // followed by a newline, so two broken rules give two lines in one alert.
                if (Errors.Count > 0)
                {
                    var message = string.Empty;
                    Errors.ToList().ForEach(a => { message += a.Value + "\n"; });

                    Utility.AlerteError(message);
                    EndLoading();
                    return;
                }
                // The "Personnalisé" placeholder id is stored as null, meaning no regime.
                _employee.RegimeId = RegimeId == Guid.Empty ? null : RegimeId;
                // Added or Updated is chosen before the save, while Id still shows whether the
                // employee was new.
                EventAction action = Id == System.Guid.Empty ? EventAction.Added : EventAction.Updated;
                if (IsPhotoChanged)
                {
                    // FileHelper.GenrateId builds the stored PhotoUrl from the local path. This
                    // happens only after a photo was picked or removed.
                    _employee.PhotoUrl = FileHelper.GenrateId(PhotoPath);

                }

                _employee.SettingProfileId = AppContext.Current.SettingProfile.Id;
                // Only the ids of the selected tags are sent. A null Tags list stores null instead
                // of an empty array.
                _employee.Tags = Tags?.Where(a => a.Selected).Select(a => a.Id).ToArray();
                var employe = await AppContext.Current.SaveEmployeeAsync(_employee);
                // The server may assign or change the matricule, so the returned Number is copied
                // back and redisplayed.
                _employee.Number = employe.Number;
                RaisePropertyChanged(nameof(Number), true);

                if (employe != null)
                {
                    // The holiday exercise is saved after the employee and tied to its Id. The
                    // returned id is kept so the next save updates that same record.
                    EmployeeExerciceHolidays.EmployeeId = Id;
                    var eeh = await AppContext.Current.SaveEmployeeExerciceHolidayAsync(EmployeeExerciceHolidays.EmployeeExerciceHoliday);
                    EmployeeExerciceHolidays.Id = eeh.Id;
                    // Listeners such as the list screen learn of the add or update. The tab title
                    // then shows the saved name.
                    SPropertyInstanceManager<EmployeeEventDispatcher>.Instance.Dispatch(_employee, action);
                    AppContext.AppViewModel.SetTabtitle("Salarié: " + _employee.FirstName + " " + _employee.LastName);
                    Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.");
                    // HasChanged is cleared only after a fully successful save, so a failed save
                    // keeps SaveCommand enabled.
                    HasChanged = false;
                }
            }
            catch (MiteNia.Common.Exception.MiteNiaNonSaveException ex)
            {
                // The server's error code picks the message. "Invalid_Etag_Value" reports a
                // concurrent edit, "CK_smp_employee_number_unique" reports a matricule already
                // taken, and any other code is shown as it is.
                switch (ex.Message)
                {
                    case "Invalid_Etag_Value":
                        Utility.AlerteError("Cet employé a été modifié par quelqu'un d'autre depuis que vous l'avez ouverte. Vous devrez l'actualiser et annuler vos modifications.");
                        break;
                    case "CK_smp_employee_number_unique":
                        Utility.AlerteError($"Le matricule '{Number}' est déjà attribué à un autre employé de cette entreprise. Veuillez en choisir un autre.");
                        break;
                    default:
                        Utility.AlerteError(ex.Message);
                        break;
                }

            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, e);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }

            EndLoading();
        }

        /// <summary>
        /// Persists the changed variable rows as an EmployeeBulletin for the current period. For a
        /// new bulletin it fills in the employee, period and month range first.
        /// </summary>
        [Obsolete("Don't save variables")]
        protected async Task SaveVariables()
        {
            if (Bulletin.Id == Guid.Empty)
            {
                Bulletin.EmployeeId = Id;
                Bulletin.PeriodId = AppContext.Current.Period.Id;
                if (AppContext.Current.Exercice != null && AppContext.Current.Exercice.StartDate != null
                    && AppContext.Current.Period != null)
                {
                    // The range starts on the 1st of the period's month in the exercise's start
                    // year. AddMonths(1).AddDays(-1) gives its last day, 28 to 31 as the month
                    // requires.
                    Bulletin.StartDate = new DateTime(AppContext.Current.Exercice.StartDate.Value.Year, (int)AppContext.Current.Period.Months, 1);
                    Bulletin.EndDate = Bulletin.StartDate.AddMonths(1).AddDays(-1);
                }

            }

            // Only edited rows are sent, and only those with a non-zero share or an existing
            // record, so untouched zero templates are left out.
            Bulletin.IndemnityBonusList = VariableList
                .Where(a => a.HasChanged && a.SettingIndemnityBonusEmployee != null && (a.SalaryShare > 0 || a.SettingIndemnityBonusEmployee.Id != Guid.Empty))
                .Select(a => a.SettingIndemnityBonusEmployee).ToList();

            Bulletin.SocialOrganizationsList = VariableList
                .Where(a => a.HasChanged && a.SettingSocialOrganizationEmployee != null && (a.SalaryShare > 0 || a.SettingSocialOrganizationEmployee.Id != Guid.Empty))
                .Select(a => a.SettingSocialOrganizationEmployee).ToList();
            // The returned id is kept, so the next call updates this bulletin instead of creating
            // another.
            Bulletin.Id = (await AppContext.Current.SaveEmployeeBulletinAsync(Bulletin)).Id;
        }

        /// <summary>
        /// Async void: the caller continues at once, and the list arrives through the
        /// MunicipalitiesList setter.
        /// </summary>
        private async void LoadMunicipalities(Guid cityId)
        {
            MunicipalitiesList = await AppContext.Current.GetMunicipalitiesAsync(cityId);
        }

        /// <summary>
        /// Runs the salary calculator on the current employee and variable rows, then copies its
        /// totals, bulletin, net and sorted rows into this view-model.
        /// </summary>
        private async Task SimulatePermanentsNetSalary()
        {
            StartLoading();
            try
            {
                var vm = await _salaryCalculator.CalculateNetSalary(Employee, VariableList);
                // This writes to the bulletin about to be replaced. After the swap below, the
                // totals are read from vm.EmployeeBulletin.
                Bulletin.TotalDeductions = 0;

                TotalWageShare = vm.TotalWageShare;
                TotalEmployerContribution = vm.TotalEmployerContribution;

                SeniorityAmount = vm.SeniorityAmount;

                // From here on Bulletin is the calculator's object. GrossSalary assigned next is
                // stored on it.
                Bulletin = vm.EmployeeBulletin;

                GrossSalary = vm.GrossSalary;
                NetSalary = vm.NetSalary;
                lock (VariableList)
                {
                    VariableList = vm.VariableList.OrderByDescending(a => a.SalaryShare).ToList();
                }

                // Runs after the rows are replaced, so the indemnity and bonus totals are summed
                // from the recalculated rows onto the new bulletin.
                IndemnityBonusSummary();
                RaisePropertyChanged(nameof(TotalCost), !HasChanged);

            }
            catch (NullReferenceException ex)
            {
                // A NullReferenceException, for example from missing setup data, is shown as a
                // warning with its message. Other failures show the generic error.
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteWarnings(ex.Message);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
            EndLoading();
            // Marked as changed even when the calculation failed.
            HasChanged = true;

        }

        /// <summary>
        /// Simple calculation for AppHelper.IsOccasional employees. The base is taxed at a flat
        /// rate with no CNSS or employer charges, and the tax becomes the wage share and an
        /// income-tax row.
        /// </summary>
        private void SimulateOccasionnelsNetSalary()
        {
            try
            {
                StartLoading();
                // Gross and taxable salary both equal the base, because no contributions are
                // deducted for this category.
                GrossSalary = Employee.BaseSalary;
                TaxableNetSalary = Employee.BaseSalary;
                // The CNSS benefit amounts are zeroed only when the bulletin already holds CNSS
                // data.
                if (Bulletin.Cnss != null) {
                    Bulletin.Cnss.ShortTermSalaryBenefit = 0;
                    Bulletin.Cnss.LongTermSalaryBenefit = 0;

                    Bulletin.Cnss.ShortTermEmployeeBenefit = 0;
                    Bulletin.Cnss.LongTermEmployeeBenefit = 0;
                }
                TotalEmployerContribution = 0;
                Bulletin.TotalDeductions = 0;

                // 30 % by default, 17 % for a trainee, 0 % for InternRemunerated. For
                // example, a base of 2000 at 17 % gives tax 340.00 and net 1660.
                double percent = 30;

                if (Employee.ContratTypeId == EmployeeContratTypeEnum.TRAINEE)//stage
                    percent = 17;
                else if (Employee.ContratTypeId == EmployeeContratTypeEnum.InternRemunerated)//apprentissage
                    percent = 0;

                Bulletin.IncomeTax = Math.Round(Employee.BaseSalary * AppHelper.Percent(percent), 2);
                NetSalary = Employee.BaseSalary - Bulletin.IncomeTax;
                TotalWageShare = Bulletin.IncomeTax;

                // An existing income-tax row is updated in place, so repeated calculations do not
                // add a second tax row.
                var irVariable = VariableList.FirstOrDefault(a => a.IncomeTax != null);
                if (irVariable != null)
                {
                    irVariable.IncomeTax = Bulletin.IncomeTax;
                }
                else
                    VariableList.Add(new VariableViewModel((double?)Bulletin.IncomeTax));
                lock (VariableList)
                {
                    VariableList = VariableList.OrderByDescending(a => a.SalaryShare).ToList();
                }
                EndLoading();
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, e);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
            // Marked as changed after success and failure alike.
            HasChanged = true;
        }

        /// <summary>
        /// Totals the variable rows by category. For example, bonus rows of 200 and 100 with a
        /// SeniorityAmount of 150 give a Bonus of 450, while Indemnity sums only INDEMNITY rows.
        /// </summary>
        private void IndemnityBonusSummary()
        {
            Bulletin.Indemnity = VariableList
                .Where(a => a.SettingIndemnityBonusEmployee != null && a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.Type == IndemnityBonusTypeEnum.INDEMNITY)
                .Sum(a => a.SalaryShare);
            Bulletin.Bonus = VariableList
                .Where(a => a.SettingIndemnityBonusEmployee != null && a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.Type == IndemnityBonusTypeEnum.BONUS)
                .Sum(a => a.SalaryShare) + SeniorityAmount;
        }

        #endregion
    }
}
