/*
 * Wraps one employee's pay bulletin as a WPF view model. Most public properties read and write
 * straight through to the EmployeeBulletin held in _employeebulletin, and each raises a change
 * notification under its own name. Lookup lists and line collections are created on first read, so
 * a binding never gets null from them. Derived read-only values are recomputed on every read from
 * that bulletin, the collections and AccountBalance: the visibility flags, IsDaily, the holiday
 * balance, and the bonus and loan totals. Internal fields hold calculation settings and running
 * amounts, and a_seniority_bounusIdemnityIncludedAmount reads CalculationsBasis and NumberOfDays
 * from them.
 */
using MiteNia.Common;
using MiteNia.Common.WPF;
using MiteNia.Common.workflow;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Model;
using MiteNia.WPF.Paie.Resources;
using Employee = MiteNia.Paie.Service.Data.Employee;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Windows;
using Point = System.Drawing.Point;


namespace MiteNia.WPF.Paie.ViewModel
{
    public partial class EmployeeBulletinViewModel : ViewModelBase
    {
        /// <summary>
        /// Created with the view model, so Navigation is not null until something assigns null to
        /// it.
        /// </summary>
        private Navigation _navigation = new Navigation();
        /// <summary>
        /// Starts with an empty Employee so the write-through properties have a target before any
        /// bulletin is loaded. Assigning EmployeeBulletin replaces this whole object, Employee
        /// included.
        /// </summary>
        private EmployeeBulletin _employeebulletin = new EmployeeBulletin { Employee = new Employee() };
        private List<AdditionalHoursType> _additionalHoursTypeList;
        private ObservableCollection<AdditionalHoursViewModel> _additionalHoursList;
        private ObservableCollection<LoanRefundViewModel> _loanList;
        private ObservableCollection<EmployeeBulletinHolidayViewModel> _holidayList;
        private List<DSelectItem> _loanTypesList;
        private List<DSelectItem> _holidayTypesList;
        private List<DSelectItem> _raisonsList;
        private List<CompanyExercicePeriodViewModel> _periodsList;
        private ObservableCollection<BulletinDetailLine> _bulletinDetailLinesList;
        private ObservableCollection<LoanRefundViewModel> _loanRefundList;
        /// <summary>
        /// Read only by EnableEdit, which compares it against AccessTypeEnum.Full.
        /// </summary>
        private AccessTypeEnum _userRight;
        /// <summary>
        /// Settings and running amounts used by the pay calculation. They are plain internal
        /// fields, so assigning them raises no change notification. Of these, only
        /// CalculationsBasis is read here, by a_seniority_bounusIdemnityIncludedAmount.
        /// </summary>
        internal SettingOptions SettingsOptions;
        internal SettingCnss SettingCnss;
        internal List<SettingIncomeTaxRateBand> Tranches;
        internal List<SettingProRateBand> SettingProRateBands;
        internal SettingIncomeTaxParams IncomeTaxParams;
        internal SettingBasis CalculationsBasis;
        internal IList<SettingBasisHolidays> SettingBasisHolidays;
        internal EmployeeBulletin AnnualBulletin;
        internal EmployeeHomeLoan EmpHomeLoan;
        internal EmployeeHomeLoanItem HomeLoanItem;
        internal List<SettingIndemnityBonus> IndeminityBounusList;
        internal List<SettingSocialOrganization> SocialOrganizationsList;
        private AccountBalanceViewModel _accountBalance;
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveHolidayCommand { get; set; }
        public RelayCommand RemoveAddHoursCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand DeleteCommand { get; set; }
        public RelayCommand HomeLoanCommand { get; set; }
        public RelayCommand AccountBalanceCommand { get; set; }
        public RelayCommand CalculateCommand { get; set; }
        public RelayCommand PrintCommand { get; set; }
        public RelayCommand FirstCommand { get; set; }
        public RelayCommand PreviousCommand { get; set; }
        public RelayCommand NextCommand { get; set; }
        public RelayCommand LastCommand { get; set; }
        public RelayCommand DetailsCommand { get; set; }
        public RelayCommand SendCommand { get; set; }
        public RelayCommand CalculateBackCommand { get; set; }
        public EmployeeExerciceHolidayViewModel EmployeeExerciceHolidays { get; set; }
        /// <summary>
        /// Public backing store of VariableList. Assigning it directly skips that property's null
        /// guard and its change notification.
        /// </summary>
        public List<VariableViewModel> _variableList { get; set; }
        public EmployeeBulletinHolidayViewModel SelectedHoliday { get; set; }

        public AdditionalHoursViewModel SelectedAdditionalHours { get; set; }


        /// <summary>
        /// Sums the seniority-based indemnity or bonus amounts held in VariableList. Entries with
        /// no SettingIndemnityBonusEmployee are skipped. A proportional setting with a zero
        /// PercentageBaseSalary is prorated by days worked; any other setting counts its full
        /// value. For example, a value of 300 with NumberOfDays 13 and DaysPerMonths 26 gives 300 *
        /// 13 / 26 = 150. The VariableList getter never returns null, so the result is a number,
        /// and it is 0 when nothing matches. CalculationsBasis is read only for prorated entries
        /// and must be set when one exists.
        /// </summary>
        internal double? a_seniority_bounusIdemnityIncludedAmount
        {
            get
            {
                return VariableList?.Where(a => a.SettingIndemnityBonusEmployee != null && a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.IsSeniorityBase).Sum(a => { return a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.IsProportion && a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.PercentageBaseSalary == 0 ? ((a.SettingIndemnityBonusEmployee.Value * NumberOfDays) / CalculationsBasis.DaysPerMonths) : a.SettingIndemnityBonusEmployee.Value; });
            }
        }
        /// <summary>
        /// Plain fields, so writing them raises no change notification and bindings will not see
        /// the new value until something else refreshes them.
        /// </summary>
        internal double a_netSalary;
        internal double a_txableDeductableSocialOrganization;
        internal double a_taxableGrossSalary;
        internal double a_bounusIdemnityIncludedAmount;
        internal List<DetailsItem> DetailsItems;
        private bool _isSelected;
        private IList<IActivity<EmployeeBulletinViewModel>> PermanentsActivities;
        private bool IsAsyncHandler = false;
        private bool exerciceCalculating;

        /// <summary>
        /// Backing store of CanEdit. Writing it directly instead of through CanEdit raises no
        /// notification.
        /// </summary>
        public bool _canedit { get; set; }

        public AccountBalanceViewModel AccountBalance
        {
            get
            {
                return _accountBalance;
            }
            // Besides storing the value, this setter raises notifications for
            // AccountBalanceVisibility, BulletinVisibility and IsDaily. All three are computed
            // from AccountBalance and have no setters that would notify on their own. A null value
            // hides the balance panel and shows the bulletin again.
            set
            {
                _accountBalance = value;
                RaisePropertyChanged("AccountBalanceVisibility", true);
                RaisePropertyChanged("BulletinVisibility", true);
                RaisePropertyChanged("AccountBalance", true);
                RaisePropertyChanged("IsDaily", true);
            }
        }
        public bool IsSimulation { get; set; }
        /// <summary>
        /// Shown only for timetable employees; DaysLabelVisibility is its exact opposite. The
        /// Employee getter creates an Employee when none is set, so reading this never hits null.
        /// </summary>
        public Visibility HoursLabelVisibility
        {
            get { return Employee.IsTimetable ? Visibility.Visible : Visibility.Collapsed; }
            // Any value written here is discarded; only Employee.IsTimetable decides the result.
            set { }
        }

        public Visibility DaysLabelVisibility
        {
            get { return Employee.IsTimetable ? Visibility.Collapsed : Visibility.Visible; }
            set { }
        }
        /// <summary>
        /// AccountBalanceVisibility and BulletinVisibility are always opposites. The balance view
        /// is visible exactly when AccountBalance is non-null, and the bulletin is visible exactly
        /// when it is null.
        /// </summary>
        public Visibility AccountBalanceVisibility
        {
            get { return AccountBalance == null ? Visibility.Collapsed : Visibility.Visible; }
            set { }
        }

        public Visibility BulletinVisibility
        {
            get { return AccountBalance != null ? Visibility.Collapsed : Visibility.Visible; }
            set { }
        }

        /// <summary>
        /// True only with full access rights on a bulletin that is not yet validated. It is
        /// computed on each read, so a binding sees a change only when a notification for
        /// EnableEdit is raised.
        /// </summary>
        public bool EnableEdit =>
            _userRight == AccessTypeEnum.Full && !IsValidated;

        public Navigation Navigation
        {
            get { return _navigation; }
            set
            {
                _navigation = value;
                RaisePropertyChanged("Navigation");
            }
        }

        /// <summary>
        /// Reads and writes the Cnss member of the current bulletin object, so it follows that
        /// object when EmployeeBulletin is replaced.
        /// </summary>
        public BulletinCnss Cnss
        {
            get { return _employeebulletin.Cnss; }
            set
            {
                _employeebulletin.Cnss = value;
                RaisePropertyChanged("Cnss");
            }
        }

        public bool CanEdit
        {
            get { return _canedit; }
            set
            {
                _canedit = value;
                RaisePropertyChanged("CanEdit");
            }
        }


        /// <summary>
        /// True for a daily-paid employee, whose days are entered, and always true while an account
        /// balance is shown. It is false for every other employee, whose days are counted from the
        /// month, or when Employee is null.
        /// </summary>
        public bool IsDaily =>
            (Employee != null &&
            Employee.PaymentTypeId == PaymentTypeEnum.DAILY) ||
            AccountBalance != null;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        private double _takenCurrentMonths;
        /// <summary>
        /// The setter also raises HolidaysBalance, which subtracts this value. Both notifications
        /// pass the negation of HasChanged as their second argument.
        /// </summary>
        public double TakenCurrentMonths
        {
            get => _takenCurrentMonths;
            set { _takenCurrentMonths = value; RaisePropertyChanged("TakenCurrentMonths", !HasChanged); RaisePropertyChanged("HolidaysBalance", !HasChanged); }
        }

        private double _totalTakenCurrentMonths;
        public double TotalTakenCurrentMonths
        {
            get => _totalTakenCurrentMonths;
            set { _totalTakenCurrentMonths = value; RaisePropertyChanged("TotalTakenCurrentMonths", !HasChanged); RaisePropertyChanged("HolidaysBalance", !HasChanged); }
        }

        /// <summary>
        /// Remaining holidays for the exercise after this month's taken days; for example, a
        /// balance of 18 with 4 taken gives 14. EmployeeExerciceHolidays must be set before this is
        /// read, or the read throws NullReferenceException.
        /// </summary>
        public double HolidaysBalance => EmployeeExerciceHolidays.Balance - TakenCurrentMonths;
        public ObservableCollection<BulletinDetailLine> BulletinDetailLinesList
        {
            get
            {
                // Created empty on first read, so bindings and sums over it never meet null.
                return _bulletinDetailLinesList ?? (_bulletinDetailLinesList = new ObservableCollection<BulletinDetailLine>());
            }
            set
            {
                // A null assignment is ignored: the current collection stays and no notification
                // is raised. PeriodsList and VariableList follow the same rule.
                if (value != null)
                {
                    _bulletinDetailLinesList = value;
                    RaisePropertyChanged("BulletinDetailLinesList", true);
                }
            }
        }

        public List<CompanyExercicePeriodViewModel> PeriodsList
        {
            get
            {
                return _periodsList ?? (_periodsList = new List<CompanyExercicePeriodViewModel>());
            }
            set
            {
                if (value != null)
                {
                    _periodsList = value;
                    RaisePropertyChanged("PeriodsList", true);
                }
            }
        }

        public List<VariableViewModel> VariableList
        {
            get
            {
                return _variableList ?? (_variableList = new List<VariableViewModel>());
            }
            set
            {
                if (value != null)
                {
                    _variableList = value;
                    RaisePropertyChanged("VariableList", true);
                }
            }
        }

        public ObservableCollection<EmployeeBulletinHolidayViewModel> HolidayList
        {
            // Unlike the guarded lists above, this setter and the ones below accept null. The next
            // read then silently replaces null with a new empty collection, so code holding the
            // old instance will no longer see additions.
            get { return _holidayList ?? (_holidayList = new ObservableCollection<EmployeeBulletinHolidayViewModel>()); }
            set
            {
                _holidayList = value;
                RaisePropertyChanged("HolidayList", true);
            }
        }

        public ObservableCollection<LoanRefundViewModel> LoanRefundList
        {
            get
            {
                return _loanRefundList ?? (_loanRefundList = new ObservableCollection<LoanRefundViewModel>());
            }
            set
            {
                _loanRefundList = value;
                RaisePropertyChanged("LoanRefundList", true);
            }
        }

        public List<DSelectItem> LoanTypesList
        {
            get
            {
                return _loanTypesList ?? (_loanTypesList = new List<DSelectItem>());
            }
            set
            {
                _loanTypesList = value;
                RaisePropertyChanged("LoanTypesList", true);
            }
        }

        public List<DSelectItem> HolidayTypesList
        {
            get
            {
                return _holidayTypesList ?? (_holidayTypesList = new List<DSelectItem>());
            }
            set
            {
                _holidayTypesList = value;
                RaisePropertyChanged("HolidayTypesList", true);
            }
        }

        public List<DSelectItem> RaisonsList
        {
            get
            {
                return _raisonsList ?? (_raisonsList = new List<DSelectItem>());
            }
            set
            {
                _raisonsList = value;
                RaisePropertyChanged("RaisonsList", true);
            }
        }


        public ObservableCollection<LoanRefundViewModel> LoanList
        {
            get
            {
                return _loanList ?? (_loanList = new ObservableCollection<LoanRefundViewModel>());
            }
            set
            {
                _loanList = value;
                RaisePropertyChanged("LoanList", true);
            }
        }
        public ObservableCollection<AdditionalHoursViewModel> AdditionalHoursList
        {
            get
            {
                return _additionalHoursList ?? (_additionalHoursList = new ObservableCollection<AdditionalHoursViewModel>());
            }
            set
            {
                _additionalHoursList = value;
                RaisePropertyChanged("AdditionalHoursList", true);
            }
        }

        public List<AdditionalHoursType> AdditionalHoursTypeList
        {
            get
            {
                return _additionalHoursTypeList ?? (_additionalHoursTypeList = new List<AdditionalHoursType>());
            }
            set
            {
                _additionalHoursTypeList = value;
                RaisePropertyChanged("AdditionalHoursTypeList", true);
            }
        }
        /// <summary>
        /// From here on, each scalar property reads and writes the matching member of
        /// _employeebulletin. The values therefore all change together when EmployeeBulletin is
        /// reassigned, while the collections above, held in this view model's own fields, are left
        /// as they were.
        /// </summary>
        public Guid Id
        {
            get { return _employeebulletin.Id; }
            set
            {
                _employeebulletin.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public Guid PeriodId
        {
            get { return _employeebulletin.PeriodId; }
            set
            {
                _employeebulletin.PeriodId = value;
                RaisePropertyChanged("PeriodId");
            }
        }

        public CompanyExercicePeriod Period
        {
            get { return _employeebulletin.Period; }
            set
            {
                _employeebulletin.Period = value;
                RaisePropertyChanged("Period");
            }
        }

        public Guid EmployeeId
        {
            get { return _employeebulletin.EmployeeId; }
            set
            {
                _employeebulletin.EmployeeId = value;
                RaisePropertyChanged("EmployeeId");
            }
        }

        public DateTime StartDate
        {
            get { return _employeebulletin.StartDate; }
            set
            {
                _employeebulletin.StartDate = value;
                RaisePropertyChanged("StartDate");
            }
        }

        public DateTime EndDate
        {
            get { return _employeebulletin.EndDate; }
            set
            {
                _employeebulletin.EndDate = value;
                RaisePropertyChanged("EndDate");
            }
        }

        public bool IsValidated
        {
            get { return _employeebulletin.IsValidated; }
            set
            {
                _employeebulletin.IsValidated = value; RaisePropertyChanged("IsValidated");
            }
        }

        public bool IsEdited
        {
            get { return _employeebulletin.IsEdited; }
            set { _employeebulletin.IsEdited = value; RaisePropertyChanged("IsEdited"); }
        }
        public Employee Employee
        {
            // A missing Employee is replaced by a new empty one on read, so callers such as
            // HoursLabelVisibility and NumberOfHours can dereference it directly.
            get { return _employeebulletin.Employee ?? (_employeebulletin.Employee = new Employee()); }
            set
            {
                _employeebulletin.Employee = value;
                RaisePropertyChanged("Employee");
            }
        }

        public double? CurrentMonthsAddtionalHours
        {
            // AdditionalHoursList is never null through its getter, so this is the sum of all
            // entries' Number, and 0 when the list is empty.
            get { return AdditionalHoursList?.Sum(a => a.Number); }
        }

        public double NumberOfDays
        {
            get { return _employeebulletin.NumberOfDays; }
            set
            {
                _employeebulletin.NumberOfDays = value;
                RaisePropertyChanged("NumberOfDays");
            }
        }

        public double NumberOfHoursPerDay
        {
            get { return _employeebulletin.NumberOfHoursPerDay; }
            set
            {
                _employeebulletin.NumberOfHoursPerDay = value;
                RaisePropertyChanged("NumberOfHoursPerDay");
            }
        }

        /// <summary>
        /// Hours are not stored: they are days times hours per day, the same product as
        /// NormaleHoursNumber.
        /// </summary>
        public double NumberOfHours
        {
            get { return _employeebulletin.NumberOfDays * _employeebulletin.NumberOfHoursPerDay; }
            set
            {
                // Only timetable employees can enter hours. For them, the hours are turned back
                // into days, so 84 hours at 7 per day stores 12 days. For other employees the
                // value is dropped silently. Only NumberOfHours is notified, not NumberOfDays.
                // With zero hours per day, the double division gives infinity or NaN rather than
                // an exception.
                if (Employee.IsTimetable)
                {
                    _employeebulletin.NumberOfDays = (value / _employeebulletin.NumberOfHoursPerDay);
                    RaisePropertyChanged("NumberOfHours");
                }
            }
        }

        /// <summary>
        /// A computed sum of Bonus and Indemnity with no notification of its own; it refreshes only
        /// when a notification for it is raised.
        /// </summary>
        public double IndemnityBonus => Bonus + Indemnity;

        public double Bonus
        {
            get { return _employeebulletin.Bonus; }
            set
            {
                _employeebulletin.Bonus = value;
                RaisePropertyChanged("Bonus");
            }
        }

        public double Indemnity
        {
            get { return _employeebulletin.Indemnity; }
            set
            {
                _employeebulletin.Indemnity = value;
                RaisePropertyChanged("Indemnity");
            }
        }

        public double ProfessionalAbatementFee
        {
            get { return _employeebulletin.ProfessionalAbatementFee; }
            set
            {
                _employeebulletin.ProfessionalAbatementFee = value;
                RaisePropertyChanged("ProfessionalAbatementFee");
            }
        }

        public double HomeLoan
        {
            get { return _employeebulletin.HomeLoan; }
            set
            {
                _employeebulletin.HomeLoan = value;
                RaisePropertyChanged("HomeLoan");
            }
        }

        public double GrossSalary
        {
            get { return _employeebulletin.GrossSalary; }
            set
            {
                _employeebulletin.GrossSalary = value;
                RaisePropertyChanged("GrossSalary");
            }
        }

        public double BaseSalary
        {
            get { return _employeebulletin.BaseSalary; }
            set
            {
                _employeebulletin.BaseSalary = value;
                RaisePropertyChanged("BaseSalary");
            }
        }

        public double TaxableGrossSalary
        {
            get { return _employeebulletin.TaxableGrossSalary; }
            set
            {
                _employeebulletin.TaxableGrossSalary = value;
                RaisePropertyChanged("TaxableGrossSalary");
            }
        }

        public double NetSalary
        {
            get { return _employeebulletin.NetSalary; }
            set
            {
                _employeebulletin.NetSalary = value;
                RaisePropertyChanged("NetSalary");
            }
        }

        public double IncomeTax
        {
            get { return _employeebulletin.IncomeTax; }
            set
            {
                _employeebulletin.IncomeTax = value;
                RaisePropertyChanged("IncomeTax");
            }
        }

        public double SocialOrganization
        {
            get { return _employeebulletin.SocialOrganization; }
            set
            {
                _employeebulletin.SocialOrganization = value;
                RaisePropertyChanged("SocialOrganization");
            }
        }

        public EmployeeBulletin EmployeeBulletin
        {
            get { return _employeebulletin; }
            set
            {
                _employeebulletin = value;
                // Replaces the whole bulletin, then notifies with an empty property name. By the
                // INotifyPropertyChanged convention, an empty name tells bindings that every
                // property may have changed, which matters because nearly all properties read
                // through _employeebulletin.
                RaisePropertyChanged(string.Empty, true);
            }
        }

        public double? LoanAmount
        {
            // LoanAmount, DeductedAmount and RestAmount sum LoanAmount, Amount and LoanRest over
            // LoanRefundList. That list is never null through its getter, so each total is 0 when
            // there are no refunds.
            get { return LoanRefundList?.Sum(a => a.LoanAmount); }
        }

        public double? DeductedAmount
        {
            get { return LoanRefundList?.Sum(a => a.Amount); }
        }

        public double? RestAmount
        {
            get { return LoanRefundList?.Sum(a => a.LoanRest); }
        }

        public double TaxableNetSalary
        {
            get { return _employeebulletin.TaxableNetSalary; }
            set
            {
                _employeebulletin.TaxableNetSalary = value;
                RaisePropertyChanged("TaxableNetSalary");
            }
        }

        public double FixSalary
        {
            get { return _employeebulletin.FixSalary; }
            set
            {
                _employeebulletin.FixSalary = value;
                RaisePropertyChanged("FixSalary");
            }
        }

        public double SeniorityAmount
        {
            get { return _employeebulletin.SeniorityAmount; }
            set
            {
                _employeebulletin.SeniorityAmount = value;
                RaisePropertyChanged("SeniorityAmount");
            }
        }

        public double TotalWageShare
        {
            get { return _employeebulletin.TotalWageShare; }
            set
            {
                _employeebulletin.TotalWageShare = value;
                RaisePropertyChanged("TotalWageShare");
            }
        }

        public double TotalEmployerContribution
        {
            get { return _employeebulletin.TotalEmployerContribution; }
            set
            {
                _employeebulletin.TotalEmployerContribution = value;
                RaisePropertyChanged("TotalEmployerContribution");
            }
        }

        public double TotalDeductions
        {
            get { return _employeebulletin.TotalDeductions; }
            set
            {
                _employeebulletin.TotalDeductions = value;
                RaisePropertyChanged("TotalDeductions");
            }
        }

        public double Advance
        {
            get { return _employeebulletin.Advance; }
            set
            {
                _employeebulletin.Advance = value;
                RaisePropertyChanged("Advance");
            }
        }

        public double AdditionalHoursNumber
        {
            get { return _employeebulletin.AdditionalHoursNumber; }
            set
            {
                _employeebulletin.AdditionalHoursNumber = value;
                RaisePropertyChanged("AdditionalHoursNumber");
            }
        }

        public double AdditionalHoursAmount
        {
            get { return _employeebulletin.AdditionalHoursAmount; }
            set
            {
                _employeebulletin.AdditionalHoursAmount = value;
                RaisePropertyChanged("AdditionalHoursAmount");
            }
        }

        public double Round
        {
            get { return _employeebulletin.Round; }
            set
            {
                _employeebulletin.Round = value;
                RaisePropertyChanged("Round");
            }
        }

        public double CeilingFreshDeduction
        {
            get { return _employeebulletin.CeilingFreshDeduction; }
            set
            {
                _employeebulletin.CeilingFreshDeduction = value;
                RaisePropertyChanged("CeilingFreshDeduction");
            }
        }

        public double HolidaysNumber
        {
            get { return _employeebulletin.HolidaysNumber; }
            set
            {
                _employeebulletin.HolidaysNumber = value;
                RaisePropertyChanged("HolidaysNumber");
            }
        }

        public double WorkedHolidays
        {
            get { return _employeebulletin.WorkedHolidays; }
            set
            {
                _employeebulletin.WorkedHolidays = value;
                RaisePropertyChanged("WorkedHolidays");
            }
        }

        public double NumberOfHolidayPeerMounths
        {
            get { return _employeebulletin.NumberOfHolidayPeerMounths; }
            set
            {
                _employeebulletin.NumberOfHolidayPeerMounths = value;
                RaisePropertyChanged("NumberOfHolidayPeerMounths");
            }
        }

        public double Css
        {
            get { return _employeebulletin.Css; }
            set
            {
                _employeebulletin.Css = value;
                RaisePropertyChanged("Css");
            }
        }

        public EmployeeContratTypeEnum? ContratTypeId
        {
            get { return _employeebulletin.ContratTypeId; }
            set
            {
                _employeebulletin.ContratTypeId = value;
                RaisePropertyChanged("ContratTypeId");
            }
        }

        public double UnkownHolidays
        {
            get { return _employeebulletin.UnkownHolidays; }
            set
            {
                _employeebulletin.UnkownHolidays = value;
                RaisePropertyChanged("UnkownHolidays");
                // After the value is stored and notified, the taken holidays are recalculated so
                // that the recalculation sees the new unknown-holiday figure.
                CalculateCurrentTakenHolidays(true);
            }
        }

        public double UnknownAbsence
        {
            get { return _employeebulletin.UnknownAbsence; }
            set
            {
                _employeebulletin.UnknownAbsence = value;
                RaisePropertyChanged("UnknownAbsence");
            }
        }

        public double FamilyAllowanceDeduction
        {
            get { return _employeebulletin.FamilyAllowanceDeduction; }
            set
            {
                _employeebulletin.FamilyAllowanceDeduction = value;
                RaisePropertyChanged("FamilyAllowanceDeduction");
            }
        }

        /// <summary>
        /// The same days-times-hours product as the NumberOfHours getter, exposed read-only.
        /// </summary>
        public double NormaleHoursNumber => _employeebulletin.NumberOfDays * _employeebulletin.NumberOfHoursPerDay;

        public double NonTaxableBonus
        {
            get
            {
                // Sums the Value of BONUS-type entries that are not income-tax taxable. Entries
                // without a SettingIndemnityBonus are skipped. The result is 0 when the list is
                // null or empty.
                return _employeebulletin.IndemnityBonusList != null && _employeebulletin.IndemnityBonusList.Any() ? _employeebulletin.IndemnityBonusList?.Where(a => a.SettingIndemnityBonus != null && a.SettingIndemnityBonus.Type == IndemnityBonusTypeEnum.BONUS && !a.SettingIndemnityBonus.IsIrTaxable).Sum(a => a.Value) ?? 0 : 0;
            }
        }

        public double TaxableBonus
        {
            get
            {
                // The taxable counterpart of NonTaxableBonus: it keeps BONUS-type entries whose
                // IsIrTaxable is set. Together the two properties cover every BONUS entry that has
                // a SettingIndemnityBonus.
                return _employeebulletin.IndemnityBonusList != null && _employeebulletin.IndemnityBonusList.Any() ? _employeebulletin.IndemnityBonusList?.Where(a => a.SettingIndemnityBonus != null && a.SettingIndemnityBonus.Type == IndemnityBonusTypeEnum.BONUS && a.SettingIndemnityBonus.IsIrTaxable).Sum(a => a.Value) ?? 0 : 0;
            }
        }
    }
}
