/*
 * Holds the payroll slip screen's computed indemnity totals, its command wiring and the handlers
 * behind those commands. Initialize creates every command, the lists of removed rows and the
 * ordered calculation activities, then starts loading data. The handlers open dialogs that share
 * data through AppContext.Items, call AppContext.Current for server work, and recompute or reload
 * the slip afterwards. Rows removed in the grids are queued in the removed lists and deleted on
 * the server only when Save runs, after the slip itself has been saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.workflow;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.ViewModel.Activities;
using MiteNia.Common.Util;
using System.Windows;
using MiteNia.WPF.Paie.Views;
using MiteNia.Common.Log;

namespace MiteNia.WPF.Paie.ViewModel
{
    public partial class EmployeeBulletinViewModel : ViewModelBase
    {
        public double NonTaxableIndemnity
        {
            get
            {
                return _employeebulletin.IndemnityBonusList != null &&
                    _employeebulletin.IndemnityBonusList.Any()
                    ? _employeebulletin.IndemnityBonusList?.Where(a => a.SettingIndemnityBonus != null &&
                       a.SettingIndemnityBonus.Type == IndemnityBonusTypeEnum.INDEMNITY
                       && a.SettingIndemnityBonus.IsIrTaxable == false).Sum(a => a.Value) ?? 0
                    : 0;
            }
        }

        public double TaxableIndemnity
        {
            get
            {
                return _employeebulletin.IndemnityBonusList != null &&
                  _employeebulletin.IndemnityBonusList.Any()
                  ? _employeebulletin.IndemnityBonusList?.Where(a => a.SettingIndemnityBonus != null &&
                     a.SettingIndemnityBonus.Type == IndemnityBonusTypeEnum.INDEMNITY
                     && a.SettingIndemnityBonus.IsIrTaxable).Sum(a => a.Value) ?? 0
                  : 0;
            }
        }

        /// <summary>
        /// Holiday rows taken out of HolidayList by Remove; Save sends their Ids for server
        /// deletion after the slip is saved.
        /// </summary>
        private List<EmployeeBulletinHolidayViewModel> _removedHolidayList;
        /// <summary>
        /// Additional-hours rows taken out by Remove, deleted on the server by Save in the same
        /// way.
        /// </summary>
        private List<AdditionalHoursViewModel> _removedAdditionalHoursList;

        public override object Initialize(Dictionary<string, object> items)
        {
            IsAsyncHandler = true;
            // Adding is blocked while any holiday or absence is still unknown (counters not zero),
            // as well as when editing is off.
            AddCommand = new RelayCommand(AddNew, op => CanEdit && EnableEdit && UnkownHolidays == 0 && UnknownAbsence == 0);
            RemoveHolidayCommand = new RelayCommand(Remove, op => SelectedHoliday != null && CanEdit);
            // Both remove commands share the Remove handler; the command parameter ("Holiday" or
            // "AdditionalHours") selects which grid is affected.
            RemoveAddHoursCommand = new RelayCommand(Remove, op => SelectedAdditionalHours != null && CanEdit);
            HomeLoanCommand = new RelayCommand(HomeLoanEdit);
            AccountBalanceCommand = new RelayCommand(ShowAccountBalance);
            CalculateCommand = new RelayCommand(DoCalculate, op => CanEdit);
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            PrintCommand = new RelayCommand(Print);

            // All four navigation commands share Navigate, which reads the command parameter; a
            // target is enabled only when it exists (not Guid.Empty) and differs from the slip
            // already shown.
            FirstCommand = new RelayCommand(Navigate, op => Navigation != null && Navigation.First != Guid.Empty && Navigation.First != Id);
            PreviousCommand = new RelayCommand(Navigate, op => Navigation != null && Navigation.Previous != Guid.Empty && Navigation.Previous != Id);
            NextCommand = new RelayCommand(Navigate, op => Navigation != null && Navigation.Next != Guid.Empty && Navigation.Next != Id);
            LastCommand = new RelayCommand(Navigate, op => Navigation != null && Navigation.Last != Guid.Empty && Navigation.Last != Id);

            DeleteCommand = new RelayCommand(Delete, op=>EnableEdit && !IsValidated);
            DetailsCommand = new RelayCommand(CalculeDetails);
            // Sending is only possible when the employee has an email address.
            SendCommand = new RelayCommand(_ => SendAsync(), _ => !string.IsNullOrEmpty(Employee.Email));
            CalculateBackCommand = new RelayCommand(CalculateBack, op => CanEdit);

            // The removed lists must exist before loading, because Remove and Save use them
            // without creating them.
            _removedHolidayList = new List<EmployeeBulletinHolidayViewModel>();
            _removedAdditionalHoursList = new List<AdditionalHoursViewModel>();

            LoadDataAsync();
            InitiActivities();

            return this;
        }

        /// <summary>
        /// Opens the back-calculation dialog for the current employee and, if the user applies the
        /// simulation, copies its base salary and, unless the simulation targeted the base salary,
        /// its per-bonus amounts into the variable rows before recomputing the net salary.
        /// </summary>
        private void CalculateBack(object obj)
        {
            try
            {
                base.ShowModal();
                // The dialog reads the employee from AppContext.Items under this key, so it must
                // be set before the dialog is created.
                Utility.Set(AppContext.Items, "SelectedEmployeeForSimulation", Employee);
                var dialogDeail = new CalculateBackDialog();
                dialogDeail.ShowDialog();
                var vm = dialogDeail.DataContext as CaculateBackViewModel;

                if (vm != null && vm.ApplySimulation)
                {
                    BaseSalary = vm.BaseSalary;
                    if (!vm.TargetBaseSalary)
                    {
                        if (!Utility.IsNullOrEmpty(vm.CalculatedIndemnities))
                        {
                            // Each indemnity row is looked up by its IndemnityBonusId; rows
                            // missing from the dictionary are reset to 0, so only the simulated
                            // bonuses keep an amount. A result of 1234.567 becomes 1234.57.
                            var toDo = VariableList.Where(a => a.SettingIndemnityBonusEmployee != null);
                            foreach (var item in toDo)
                            {
                                double results;
                                if (vm.CalculatedIndemnities.TryGetValue(item.SettingIndemnityBonusEmployee.IndemnityBonusId, out results))
                                {
                                    item.SalaryShare = Math.Round(results, 2);
                                }
                                else
                                {
                                    item.SalaryShare = 0;
                                }
                            }
                        }
                    }
                    ComputePermanentsNetSalary();
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
            }
            // Placed after the try/catch so the modal overlay is hidden on both success and
            // failure.
            base.HideModal();
        }

        /// <summary>
        /// Renders the slip report to a PDF under the user profile's Mitenia\Docs folder and emails
        /// it to the employee with the configured SMTP settings.
        /// </summary>
        private async Task SendAsync()
        {
            try
            {
                StartLoading();
                var basePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\Mitenia\\Docs";
                if (!System.IO.Directory.Exists(basePath))
                    System.IO.Directory.CreateDirectory(basePath);
                var vm = await GetReportVMAsync();
                var name = $"{Employee.FirstName} {Employee.LastName}";
                // The period is the month name plus the exercise start year; with no start date
                // the year part is empty. A file with the same name is overwritten by
                // WriteAllBytes.
                var period = $"{AppHelper.GetMonthsName(Period.Months)} {AppContext.Current.Exercice.StartDate?.Year}";
                var filePath = basePath + "\\Bulletin-" + name + "-" + period + ".pdf";
                System.IO.File.WriteAllBytes(filePath, ReportToFileHelper.Generate(vm, "PDF"));
                DocumentEmailSender.SendBulletin(vm, name, Employee.Email, period, filePath, SettingsOptions.SmtpConfiguration);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
            }

            EndLoading();
        }

        /// <summary>
        /// Runs the days-detail activity on this view model first so DetailsItems is filled, then
        /// shows it in a modal dialog. As an async void handler, failures are caught here and
        /// logged.
        /// </summary>
        private async void CalculeDetails(object obj)
        {
            try
            {
                var activity = new DetailsActivityDays();
                await activity.ExecuteAsync(this);
                base.ShowModal();
                var dialogDeail = new DetailsView(DetailsItems);

                dialogDeail.ShowDialog();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
            }
            base.HideModal();
        }

        private void InitiActivities()
        {
            // Builds new activity instances each time; the list keeps them in this order, from
            // slip initialisation through base, bonuses, hours, seniority, balance, CNSS and
            // social bodies to income tax.
            PermanentsActivities = new List<IActivity<EmployeeBulletinViewModel>>() {
                new BulletinInitActivity(), new ReloadAddtionalHoursActivity(), new ButtetinBaseActivity(),new ComputeIndemnityBonusActivity(),
                new ComputeAdditionalHoursActivity(), new ComputeSeniorityActivity(), new AccountBalanceActivity(), new CnssComputeActivity(),
                new ComputeSocialOrganizationsActivity(), new ComputeIncomeTaxActivity(),new ComputeIncomeTaxWithMRDaysActivity()
            };
        }

        /// <summary>
        /// Shares the slip, a wrapper of the employee and the exercise holidays with the
        /// account-balance dialog through AppContext.Items, then reloads the balance for this slip
        /// after the dialog closes.
        /// </summary>
        private async void ShowAccountBalance(object obj)
        {
            try
            {
                Utility.Set(AppContext.Items, "SelectedEmployeeBulletin", this);
                Utility.Set(AppContext.Items, "SelectedEmployee", new EmployeeViewModel(Employee));
                Utility.Set(AppContext.Items, "SelectedEmployeeExerciceHoliday", EmployeeExerciceHolidays);
                AppContext.AppViewModel?.ShowModal();

                var diag = new AccountBalanceDialog();
                diag.ShowDialog();
                // Only the first balance returned is used; when none comes back, the current
                // AccountBalance is left unchanged.
                var accBalance = (await AppContext.Current.GetAccountBalancesAsync(Id)).FirstOrDefault();
                if (accBalance != null)
                    this.AccountBalance = new AccountBalanceViewModel(accBalance);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
            }
            AppContext.AppViewModel?.HideModal();
        }

        private async void Delete(object obj)
        {
            try
            {
                if (!Utility.AlerteQuestion("Êtes-vous sûr de vouloir supprimer ce bulletin ?", false))
                    return;
                // A slip that was never saved (empty Id) counts as deleted without calling the
                // server; the tab is still closed.
                var isDeleted = Id == Guid.Empty;
                if (!isDeleted)
                    isDeleted = await AppContext.Current.DeleteEmployeeBulletinAsync(Id);

                if (isDeleted)
                {
                    AppContext.AppViewModel.SelectedTab.Close(true);
                    // The exercise receipt is recomputed only for a slip that existed on the
                    // server, using the month number of StartDate cast to MonthsEnum.
                    if (Id != Guid.Empty)
                    {
                        CalculationHelper.CalculateExerciceReceipt(this, (MonthsEnum)StartDate.Month);
                    }
                    Utility.AlerteSuccess("L'opération a bien réussi", false);
                }
            }
            catch (Exception em)
            {
                Logger.TraceLog(Constant.Project, em);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
            }
        }

        /// <summary>
        /// Offers to save pending changes, loads the slip with the Guid matching the parameter
        /// ("First", "Previous", "Next" or "Last") and reloads the screen data. Any other parameter
        /// leaves EmployeeBulletin unchanged but still reloads.
        /// </summary>
        private async void Navigate(object action)
        {
            StartLoading();
            try
            {
                // Unsaved changes are offered for saving before the slip is replaced; Save here is
                // awaited.
                if (HasChanged && Utility.AlerteQuestion("Voulez-vous enregister les modifications ?", false))
                {
                    await Save();
                }
                switch (action.ToString())
                {
                    case "First":
                        EmployeeBulletin = (await AppContext.Current.GetEmployeeBulletinsAsync(Navigation.First)).FirstOrDefault();
                        break;
                    case "Previous":
                        EmployeeBulletin = (await AppContext.Current.GetEmployeeBulletinsAsync(Navigation.Previous)).FirstOrDefault();
                        break;
                    case "Next":
                        EmployeeBulletin = (await AppContext.Current.GetEmployeeBulletinsAsync(Navigation.Next)).FirstOrDefault();
                        break;
                    case "Last":
                        EmployeeBulletin = (await AppContext.Current.GetEmployeeBulletinsAsync(Navigation.Last)).FirstOrDefault();
                        break;
                }
                LoadDataAsync();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
            }
            EndLoading();
        }

        /// <summary>
        /// Moves the selected row from its grid into the matching removed list; an unknown
        /// parameter does nothing.
        /// </summary>
        private void Remove(object name)
        {
            switch (name.ToString())
            {
                case "Holiday":
                    _removedHolidayList.Add(SelectedHoliday);
                    HolidayList.Remove(SelectedHoliday);
                    break;
                case "AdditionalHours":
                    _removedAdditionalHoursList.Add(SelectedAdditionalHours);
                    AdditionalHoursList.Remove(SelectedAdditionalHours);
                    break;
            }
        }

        /// <summary>
        /// Saves in a fixed order: changed child rows are copied onto the slip model, the slip is
        /// saved, queued deletions are sent, variables and hours are reloaded, then the account
        /// balance is saved, and only then is HasChanged cleared.
        /// </summary>
        public override async Task Save()
        {
            try
            {
                StartLoading();
                _employeebulletin.HolidaysList = HolidayList
               .Where(h => h.HasChanged).Select(h => h.EmployeeBulletinHoliday).ToList();
                _employeebulletin.AdditionalHoursList = AdditionalHoursList
               .Where(a => a.HasChanged).Select(a => a.AdditionalHours).ToList();
                // Only changed rows are sent, and a row is kept if it has a positive share or
                // already exists on the server. A new row at 0 is skipped, while an existing row
                // set to 0 is still sent.
                _employeebulletin.IndemnityBonusList = VariableList?
                    .Where(a => a.HasChanged && a.SettingIndemnityBonusEmployee != null &&
                            (a.SalaryShare > 0 || a.SettingIndemnityBonusEmployee.Id != Guid.Empty))
                    .Select(a => a.SettingIndemnityBonusEmployee)?.ToList();
                _employeebulletin.SocialOrganizationsList = VariableList.Where(a => a.HasChanged && a.SettingSocialOrganizationEmployee != null &&
                (a.SalaryShare > 0 || a.SettingSocialOrganizationEmployee.Id != Guid.Empty))
                    .Select(a => a.SettingSocialOrganizationEmployee)?.ToList();
                await AppContext.Current.SaveEmployeeBulletinAsync(_employeebulletin);

                if (_removedAdditionalHoursList != null && _removedAdditionalHoursList.Count > 0)
                {
                    await AppContext.Current.DeleteAdditionalHoursListAsync(_removedAdditionalHoursList.Select(a => a.Id).ToList());
                }
                if (_removedHolidayList != null && _removedHolidayList.Count > 0)
                {
                    await AppContext.Current.DeleteEmployeeBulletinHolidayListAsync(_removedHolidayList.Select(a => a.Id).ToList());
                }
                await LoadVariablesAsync();
                await LoadAdditionalsHours();
                EndLoading();
                // The success message is skipped when _externalCalcule is set.
                if (!_externalCalcule)
                {
                    Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.", false);
                }
                if (AccountBalance != null)
                {
                    await AppContext.Current.SaveAccountBalanceAsync(AccountBalance.Model);
                }
                // Reached only if every step above succeeded; after any exception HasChanged stays
                // true.
                base.HasChanged = false;
            }
            catch (Common.Exception.MiteNiaNonSaveException ex)
            {
                EndLoading();
                switch (ex.Message)
                {
                    // This server message signals that the slip changed elsewhere since it was
                    // opened; other messages from this exception are shown to the user as they
                    // are.
                    case "Invalid_Etag_Value":
                        Utility.AlerteError("Ce bulletin a été modifié par quelqu'un d'autre depuis que vous l'avez ouverte. Vous devrez l'actualiser et annuler vos modifications.", false);
                        break;
                    default:
                        Utility.AlerteError(ex.Message, false);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("Voulez-vous enregister les modifications ?", false);
                EndLoading();
            }
        }

        /// <summary>
        /// Command entry point: when HolidaysValid is true it reports holiday dates outside the
        /// slip period and returns without saving; otherwise it awaits the full Save.
        /// </summary>
        public async override void Save(object obj)
        {
            StartLoading();
            if (HolidaysValid)
            {
                Utility.AlerteError("la date de début et la date fin de congé ne pouvent pas être hors de période de ce bulletin", false);
                EndLoading();
                return;
            }
            await Save();
        }
    }
}
