/*
 * Drives a pop-up for recording or closing an employee work stoppage: the employee is picked
 * through the base class's search list, and the stoppage is held in a wrapped EmployeeWorkStoping
 * model. Initialize builds the commands and starts LoadDataAsync, which may adopt a stoppage
 * passed under "SelectedStopWroking" or, for an employee passed under "SelectedEmployee", that
 * employee's latest open stoppage. Save validates the employee, reason and start date and persists
 * the stoppage. It then updates the selected employee's situation and broadcasts the change
 * through EmployeeEventDispatcher. The endateUpdated flag links the EndDate setter to Save.
 */
using MiteNia.Common.Exception;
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
using System.Linq;
using System.Threading.Tasks;


namespace MiteNia.WPF.Paie.ViewModel
{
    public class EmployeeWorkStopingViewModel : PopUpViewModelBase<EmployeeViewModel>
    {

        #region Properties;

        private EmployeeWorkStoping _employeeworkstoping { get; set; }
        /// <summary>
        /// Set by the EndDate setter only when an end date appears on a stoppage that had none.
        /// Records loaded straight into the field never set it, so Save's closing branch follows an
        /// edit made in this dialog.
        /// </summary>
        private bool endateUpdated;
        private List<DSelectItem> _situationList { get; set; }
        private AccessTypeEnum _userRight;
        private bool isEmployeeEditEnabled = true;

        public RelayCommand CancelCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }

        #endregion;

        #region Accessor;

        public EmployeeWorkStoping EmployeeWorkStoping
        {
            get { return _employeeworkstoping; }
        }

        public List<DSelectItem> SituationList
        {
            get { return _situationList; }
            set { _situationList = value; RaisePropertyChanged(); }
        }

        public Guid Id 
        {
            get { return _employeeworkstoping.Id; }
            set { _employeeworkstoping.Id = value;RaisePropertyChanged();}
        }
        
        public Guid EmployeeId 
        {
            get { return _employeeworkstoping.EmployeeId; }
            set { _employeeworkstoping.EmployeeId = value;RaisePropertyChanged();}
        }
        
        public DateTime? StartDate 
        {
            get { return  _employeeworkstoping.StartDate; }
            set { _employeeworkstoping.StartDate = value;RaisePropertyChanged();}
        }
        
        public DateTime? DeclarationDate 
        {
            get { return  _employeeworkstoping.DeclarationDate; }
            set { _employeeworkstoping.DeclarationDate = value;RaisePropertyChanged();}
        }
        
        public DateTime? EndDate 
        {
            get { return  _employeeworkstoping.EndDate; }
            set {
                if (_employeeworkstoping.EndDate == null && value != null)
                {
                    endateUpdated = true;
                }

                _employeeworkstoping.EndDate = value;RaisePropertyChanged();
            }
        }
        
        public Employee Employee 
        {
            get { return _employeeworkstoping.Employee; }
            set { _employeeworkstoping.Employee = value;RaisePropertyChanged();}
        }
        
        public DateTime? ExpectedDate 
        {
            get { return _employeeworkstoping.ExpectedDate; }
            set { _employeeworkstoping.ExpectedDate = value;RaisePropertyChanged();}
        }

        public int SituationId
        {
            get { return _employeeworkstoping.SituationId; }
            set { _employeeworkstoping.SituationId = value; RaisePropertyChanged(); }
        }
        
        public string Observation 
        {
            get { return _employeeworkstoping.Observation; }
            set { _employeeworkstoping.Observation = value;RaisePropertyChanged();}
        }
        
        public Guid? BulletinId 
        {
            get { return _employeeworkstoping.BulletinId; }
            set { _employeeworkstoping.BulletinId = value;RaisePropertyChanged();}
        }

        public bool IsEmployeeEditEnabled
        {
            get { return isEmployeeEditEnabled; }
            set { isEmployeeEditEnabled = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Maps the pop-up's selected id onto the stoppage's employee; a null id becomes
        /// Guid.Empty, which Save then rejects with the choose-an-employee warning.
        /// </summary>
        public override Guid? ItemId
        {
            get
            {
               return _employeeworkstoping.EmployeeId;
            }
            set
            {
                _employeeworkstoping.EmployeeId = value.GetValueOrDefault();
                RaisePropertyChanged();
            }
        }

        #endregion;

        #region Méthodes de la classe;

        public override object Initialize(Dictionary<string, object> items)
        {
            SaveCommand = new RelayCommand(Save, (op) => _userRight == AccessTypeEnum.Full);
            CancelCommand = new RelayCommand((op) => CloseAction?.Invoke());
            
            LoadDataAsync();

            return this;
        }

        public override async void Save(object obj = null)
        {
            try
            {
                if (EmployeeId == default) {
                    Utility.AlerteWarnings("Choisissez un employee s'il vous plaît !!!");
                    return;
                }

                if (SituationId == 0) {
                    Utility.AlerteWarnings("Choisissez un motif s'il vous plaît !!!");
                    return;
                }

                // A nullable start is checked both for null and for DateTime's default, since
                // either means no start date was entered.
                if (StartDate == null || StartDate == default(DateTime))
                {
                    Utility.AlerteWarnings("veuillez saisir la date d'arrêt s'il vous plaît !!!");
                    return;
                }

                await AppContext.Current.SaveEmployeeWorkStopingAsync(_employeeworkstoping);

                // When this save closed the stoppage, the employee gets a situation back and loses
                // the release date. Otherwise the view model takes the stoppage's situation and
                // uses the start date as the release date.
                if (endateUpdated && EndDate.HasValue)
                {
                    // Months are compared by their two-digit text, so the year is ignored. A
                    // stoppage from 4 to 20 May restores OldSituationId, or WORKING when none was
                    // stored, while one from 28 April to 5 May sets WORKING.
                    SelectedItem.Employee.SituationId = StartDate.Value.ToString("MM").Equals(EndDate.Value.ToString("MM")) ? _employeeworkstoping.OldSituationId.GetValueOrDefault(EmployeeSituationEnum.WORKING) : EmployeeSituationEnum.WORKING;
                    SelectedItem.ReleaseDate = null;
                    AppContext.Current.SaveEmployeeAsync(SelectedItem.Employee);
                } else
                {
                    SelectedItem.SituationId = SituationId;
                    SelectedItem.ReleaseDate = StartDate;
                }

                // Runs after either branch, so listeners of EmployeeEventDispatcher receive this
                // employee as Updated either way.
                SPropertyInstanceManager<EmployeeEventDispatcher>.Instance.Dispatch(SelectedItem.Employee, EventAction.Updated);

                Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.");
                CloseAction.Invoke();

            }
            catch (MiteNiaNonSaveException ex) {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteError("🧑🏻‍💻 Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
        }

        private async void LoadDataAsync()
        {
            // This default is written into the constructor's model, so it is lost whenever a
            // stored or fresh stoppage replaces the model below.
            DeclarationDate = DateTime.Today;

            SituationList = AppHelper.GetStopWorkingSituation();
            _userRight = AppContext.Current.GetUserRight();

            if (Utility.Existe(AppContext.Items, "SelectedStopWroking"))
            {
                _employeeworkstoping = Utility.Get<EmployeeWorkStoping>(AppContext.Items, "SelectedStopWroking");
                SelectedItem = await GetEmployeeAsync(_employeeworkstoping.EmployeeId);
                AppContext.Items.Remove("SelectedStopWroking");
                IsEmployeeEditEnabled = false;
            }

            // Both keys are checked independently; if both were present, the stoppage found for
            // this employee would replace the one adopted above. Each branch removes its key, so
            // the next opening starts clean.
            if (Utility.Existe(AppContext.Items, "SelectedEmployee"))
            {
                var emp = Utility.Get<EmployeeViewModel>(AppContext.Items, "SelectedEmployee");
                SelectedItem = await GetEmployeeAsync(emp.Id);
                AppContext.Items.Remove("SelectedEmployee");

                var existing = await AppContext.Current.GetEmployeeWorkStopingsAsync(emp.Id);

                if (existing != null && existing.Any())
                {
                    // Takes the open stoppage (no end date) with the latest start; open ones
                    // without a start date sort last in descending order. With none open, a fresh
                    // EmployeeWorkStoping is used, and it does not carry the today declaration
                    // date set above.
                    _employeeworkstoping = existing.Where(a => !a.EndDate.HasValue).OrderByDescending(a => a.StartDate).FirstOrDefault() ?? new EmployeeWorkStoping();
                }

                IsEmployeeEditEnabled = false;

                // The empty name refreshes every binding, since the model may have been swapped
                // through the field without any notification.
                RaisePropertyChanged(string.Empty, true);
            }
        }

        private async Task<EmployeeViewModel> GetEmployeeAsync(Guid id)
        {
            // Looks the employee up by id through the third filter argument and wraps the first
            // match.
            var em = await AppContext.Current.GetEmployeesAsync(null, null, id);
            return new EmployeeViewModel(em?.FirstOrDefault());
        }

        public override void ItemChanged()
        {

        }

        protected override async void SearchItemsAsync()
        {
            try
            {
                // Only working employees, those on sick leave (DAMANCOM IL), or those with no situation, can be picked
                // for a new stoppage.
                var acceptedVistuations = new EmployeeSituationEnum?[] { EmployeeSituationEnum.WORKING, EmployeeSituationEnum.DISEASE };
                // The text is captured before the await and compared after it, so a slower
                // response for an older text is dropped. For example, typing Ra then Rak discards
                // the Ra results if they arrive last.
                var searchText = _searchItem;
                // A null result counts as an empty list, so the displayed list is cleared rather
                // than left as it was.
                var result = (await AppContext.Current.GetEmployeesAsync(searchText) ?? new List<Employee>()).Where(a => !a.SituationId.HasValue || (acceptedVistuations.Contains(a.SituationId)));
                if (searchText != _searchItem)
                    return;
                ItemsList = new System.Collections.ObjectModel.ObservableCollection<EmployeeViewModel>(result.Select(a => new EmployeeViewModel(a)));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }
        #endregion;

        #region Constructeurs;

        public EmployeeWorkStopingViewModel()
        {
            // A fresh stoppage with no dates; LoadDataAsync may later replace it through the
            // field.
            this._employeeworkstoping = new EmployeeWorkStoping();
        }

        public EmployeeWorkStopingViewModel(EmployeeWorkStoping employeeworkstoping)
        {
            this._employeeworkstoping = employeeworkstoping;
        }

        #endregion;
    }
}
