/*
 * Backs a dialog that creates or edits one employee holiday, binding each editable field straight
 * through to a wrapped EmployeeHoliday model. Initialize builds the commands and starts
 * LoadDataAsync without awaiting it. LoadDataAsync either adopts a holiday placed in
 * AppContext.Items under "SelectedHoliday" or keeps the constructor's fresh one dated today, then
 * fills the reason, type and employee lists. The date setters keep the end within the start's
 * month and refresh TypeEnabled, whose getter forces the type on multi-day ranges. Save checks the
 * employee, stamps the current exercice and persists the model before closing.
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
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class EmployeeHolidayViewModel : ViewModelBase
    {

        #region Properties;

        private EmployeeHoliday _employeeholiday;
        private List<DSelectItem> _typesList;

        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public List<DSelectItem> TypesList
        {
            get { return _typesList; }
            set { _typesList = value; RaisePropertyChanged("TypesList", true); }
        }

        private List<DSelectItem> _raisonsList;
        private List<EmployeeViewModel> _employeeList;       
        /// <summary>
        /// Holds the user's access level once LoadDataAsync has read it; SaveCommand can execute
        /// only while it equals Full.
        /// </summary>
        private AccessTypeEnum _userRight;

        public List<EmployeeViewModel> EmployeeList
        {
            get { return _employeeList; }
            set { _employeeList = value; RaisePropertyChanged("EmployeeList", true); }
        }

        public List<DSelectItem> RaisonsList
        {
            get { return _raisonsList; }
            set { _raisonsList = value; RaisePropertyChanged("RaisonsList", true); }
        }


        #endregion;

        #region Accessor;

        public EmployeeHoliday EmployeeHoliday
        {
            get { return _employeeholiday; }
            // Passes an empty name, the INotifyPropertyChanged convention for "all properties",
            // because every accessor below reads from the model that was just replaced.
            set { _employeeholiday = value; RaisePropertyChanged(string.Empty); }
        }
        public Guid Id 
        {
            get { return _employeeholiday.Id; }
            set { _employeeholiday.Id = value;RaisePropertyChanged();}
        }
        
        public Guid EmployeeId 
        {
            get { return _employeeholiday.EmployeeId; }
            set { _employeeholiday.EmployeeId = value;RaisePropertyChanged();}
        }
        
        public DateTime StartDate 
        {
            get { return _employeeholiday.StartDate; }
            set { 
                _employeeholiday.StartDate = value;
                RaisePropertyChanged(); 
                RaisePropertyChanged(nameof(DisplayDateEnd));
                RaisePropertyChanged(nameof(TypeEnabled));
                // Pulls the end back into the start's month when it lies beyond it. For example, a
                // holiday from 10 April to 30 April whose start moves to 10 March gets a
                // DisplayDateEnd and EndDate of 31 March. EndDate's own setter does no clamping,
                // and an end earlier than the start is left as is.
                EndDate = EndDate > DisplayDateEnd ? DisplayDateEnd : EndDate;

            }
        }

        /// <summary>
        /// Last day of the start's month, or of the current month when StartDate is DateTime's
        /// default: the first of the month plus one month minus one day, so a start of 10 February
        /// in a leap year gives 29 February.
        /// </summary>
        public DateTime DisplayDateEnd
        {
            get
            {
                return StartDate != default ? new DateTime(StartDate.Year, StartDate.Month, 1).AddMonths(1).AddDays(-1) :
                    new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(-1);
            }
        }

        public DateTime EndDate 
        {
            get { return _employeeholiday.EndDate; }
            set { _employeeholiday.EndDate = value; RaisePropertyChanged(); RaisePropertyChanged(nameof(TypeEnabled)); }
        }
        
        /// <summary>
        /// Exposed as int? over the enum so it can bind to integer selections; the cast does not
        /// check that the number is a defined member, and TypeId below works the same way.
        /// </summary>
        public int? RaisonId 
        {
            get { return (int?)_employeeholiday.RaisonId; }
            set { _employeeholiday.RaisonId = (HolidayRaisonEnum?)value;RaisePropertyChanged();}
        }
        
        public int? TypeId 
        {
            get { return (int?)_employeeholiday.TypeId; }
            set { _employeeholiday.TypeId = (HolidayTypeEnum?)value;RaisePropertyChanged();}
        }
        
        public Guid ExerciceId 
        {
            get { return _employeeholiday.ExerciceId; }
            set { _employeeholiday.ExerciceId = value;RaisePropertyChanged();}
        }
        
        public string Observation 
        {
            get { return _employeeholiday.Observation; }
            set { _employeeholiday.Observation = value;RaisePropertyChanged();}
        }
        
        public Employee Employee 
        {
            get { return _employeeholiday.Employee; }
            set { _employeeholiday.Employee = value;RaisePropertyChanged();}
        }

        /// <summary>
        /// Both half-day types count as half a day whatever the dates. Otherwise a single day counts
        /// as 1 and a range counts as the plain difference, e.g. 3 to 5 March gives 2, not 3.
        /// </summary>
        public double NumberOfDays
        {
            get
            {
                double days = 0;
                if (_employeeholiday.TypeId == HolidayTypeEnum.Morning || _employeeholiday.TypeId == HolidayTypeEnum.Afternoon)
                {
                    days += 0.5;
                }
                else
                {
                    if (StartDate == EndDate)
                        days++;
                    else
                        days += (EndDate - StartDate).TotalDays;
                }
                return days;
            }
        }

        /// <summary>
        /// Returns true only for single-day ranges. Whenever the dates differ, merely reading this
        /// property sets TypeId to 1 through its setter, which also raises TypeId's change. Both
        /// date setters raise this property, so it is re-read after each date edit.
        /// </summary>
        public bool TypeEnabled { 
            get {
                if (StartDate != EndDate)
                {
                    TypeId = 1;
                }

                return StartDate == EndDate;
            } 
        }


        #endregion;

        #region Méthodes de la classe;

        public override object Initialize(Dictionary<string, object> items)
        {
            // Initialize returns before LoadDataAsync finishes, so the lists and _userRight arrive
            // later. Until then, the save check compares against AccessTypeEnum's default value.
            SaveCommand = new RelayCommand(Save, op => _userRight == AccessTypeEnum.Full);
            CancelCommand = new RelayCommand((op) => CloseAction?.Invoke());

            LoadDataAsync();

            return this;
        }

        /// <summary>
        /// As an async void method, it catches its own failures: a missing employee stops it with
        /// an alert before anything is sent, and any exception during the save is logged and shown
        /// as a generic error.
        /// </summary>
        public override async void Save(object obj = null)
        {
            
            try
            {
                if (_employeeholiday.EmployeeId == Guid.Empty)
                {
                    Utility.AlerteError("L'employé est obligatoire, choisissez un employé, et réessayer à nouveau");
                    return;
                }

                // The exercice always comes from the application's current one, overwriting
                // whatever an edited holiday carried.
                _employeeholiday.ExerciceId = AppContext.Current.Exercice.Id;
                await AppContext.Current.SaveEmployeeHolidayAsync(_employeeholiday);

                Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.");
                CloseAction.Invoke();
            }
            catch (Exception ex) {

                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");

                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
            
         
        }

        private async void LoadDataAsync()
        {
            try
            {
                bool editing = Utility.Existe(AppContext.Items, "SelectedHoliday");
                if (editing)
                {
                    // The stored holiday replaces the model through the field. The key is then
                    // removed, so the next opening starts a new holiday.
                    _employeeholiday = Utility.Get<EmployeeHoliday>(AppContext.Items, "SelectedHoliday");
                    AppContext.Items.Remove("SelectedHoliday");
                }

                RaisonsList = AppHelper.HolidaysRaisonsList();
                TypesList = AppHelper.GetHolidayTypes();
                _userRight = AppContext.Current.GetUserRight();
                // Resets the reason to 0 only for a new holiday; an edited one keeps its reason.
                if (!editing)
                    RaisonId = 0;

                var list = await AppContext.Current.GetEmployeesAsync();

                // A null employee result leaves EmployeeList null rather than empty.
                EmployeeList = list?.ConvertAll(a => new EmployeeViewModel(a));
            
            } catch (Exception ex) {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        #endregion;

        #region Constructeurs;

        public EmployeeHolidayViewModel()
        {
            // Both dates start at today, so a new holiday is a single day: TypeEnabled is true and
            // NumberOfDays gives 1 unless a half-day type is chosen.
            this._employeeholiday = new EmployeeHoliday();
            this._employeeholiday.StartDate = DateTime.Today;
            this._employeeholiday.EndDate = DateTime.Today;
        }

        /// <summary>
        /// Wraps the given holiday as is; every accessor then reads and writes that same instance.
        /// </summary>
        public EmployeeHolidayViewModel(EmployeeHoliday employeeholiday)
        {
            this._employeeholiday = employeeholiday;
        }

        #endregion;
    }
}
