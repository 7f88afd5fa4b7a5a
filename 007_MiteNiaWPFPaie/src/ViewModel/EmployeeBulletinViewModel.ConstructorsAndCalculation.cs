/*
 * Drives one employee's payslip: its constructors, calculation, printing, validation and the
 * line-by-line summary the report shows. Printing and GetBulletinDetails both pack the same
 * record: company, bulletin, annual totals, employee, detail lines and exercise holidays.
 * LoadBulletinSummary rebuilds BulletinDetailLinesList from the computed amounts, so it has to run
 * after the net-salary computation. Calculate and the save inside Print raise _externalCalcule
 * only while Save runs, and lower it again afterwards. Holidays, additional hours and loans are
 * held in observable collections, and changes to their entries raise notifications that trigger
 * recalculation.
 */
using Microsoft.Reporting.WinForms;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.Model;
using MiteNia.WPF.Paie.ViewModel.Bulletin.Extensions;
using MiteNia.WPF.Paie.Views.Dialog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace MiteNia.WPF.Paie.ViewModel
{
    public partial class EmployeeBulletinViewModel : ViewModelBase
    {
        #region ----------------------Fields-----------------------
        /// <summary>
        /// Set to true only around the awaited Save in Print and around the whole load, compute and
        /// save sequence in Calculate, then reset to false.
        /// </summary>
        bool _externalCalcule = false;
        #endregion ----------------------Fields-----------------------

        #region --------------------Constructors--------------------------

        /// <summary>
        /// Initializes a new instance of the <see cref="EmployeeBulletinViewModel" /> class.
        /// </summary>
        public EmployeeBulletinViewModel()
        {
            // Starts with an empty bulletin plus empty hours and holiday collections and an empty
            // exercise-holiday model, so the add and load methods have something to fill.
            _employeebulletin = new MiteNia.Paie.Service.Data.EmployeeBulletin();
            AdditionalHoursList = new ObservableCollection<AdditionalHoursViewModel>();
            HolidayList = new ObservableCollection<EmployeeBulletinHolidayViewModel>();
            EmployeeExerciceHolidays = new EmployeeExerciceHolidayViewModel();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmployeeBulletinViewModel" /> class.
        /// </summary>
        /// <param name="employeebulletin">The employeebulletin.</param>
        public EmployeeBulletinViewModel(MiteNia.Paie.Service.Data.EmployeeBulletin employeebulletin)
        {
            // Assigns only the given bulletin; it does not create the collections or the
            // exercise-holiday model that the parameterless constructor sets up.
            _employeebulletin = employeebulletin;
        }

        #endregion --------------------Constructors--------------------------

        #region ----------------------Methods--------------------------

        /// <summary>
        /// Prints
        /// </summary>
        /// <param name="type">The type.</param>
        private async void Print(object type)
        {
            try
            {
                // Any type other than "Bulletin" prints the account-balance statement, but only
                // when AccountBalance exists; without one, the bulletin is printed whatever type
                // was passed.
                if (type as string == "Bulletin" || AccountBalance == null)
                {
                    ReportViewerViewModel vm = await GetReportVMAsync();
                    // The view model is stored under this key before the open command runs, so
                    // whatever handles "ShowReportViewer" can read it from AppContext.Items.
                    Utility.Set(AppContext.Items, "ReportViewerViewModel", vm);
                }
                else
                {
                    Utility.Set(AppContext.Items, "ReportViewerViewModel", new ReportViewerViewModel()
                    {
                        Title = "Aperçu - Solde tt compte",
                        TypeId = Id,
                        EmbeddedResourceName = "Bulletin.bt_account_balance_01.rdlc",
                        ReportDataTableList = new List<DataTable>() { await Helper.ReportHelper.GetAccountBalanceData(AccountBalance, this) }
                    });
                }

                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");


                // The first print of an unedited bulletin marks it edited and saves it, with
                // _externalCalcule raised for the duration of that Save.
                if (!IsEdited)
                {
                    IsEdited = true;
                    _externalCalcule = true;
                    await Save();
                    _externalCalcule = false;
                }
            }
            catch (OperationCanceledException ex)
            {
                // A cancellation shows its own message to the user, while every other exception
                // falls through to the generic alert below.
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError(ex.Message);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
        }

        private async Task<ReportViewerViewModel> GetReportVMAsync()
        {
            // Loaded lazily: the first calculation basis returned is kept and reused on later
            // calls.
            CalculationsBasis = CalculationsBasis ?? (await AppContext.Current.GetSettingBasissAsync())?.FirstOrDefault();
            // The detail lines are copied with ToList, so the report gets a snapshot of
            // BulletinDetailLinesList as it stands now, in the order LoadBulletinSummary added
            // them.
            List<RapportBulletinDetail> pool = new List<RapportBulletinDetail>()
            {
                new RapportBulletinDetail()
                {
                    Company= AppContext.Current.Company,
                    Bulletin=_employeebulletin,
                    Annual=AnnualBulletin,
                    Employee=this.Employee,
                    Details= BulletinDetailLinesList.ToList(),
                    Holidays= EmployeeExerciceHolidays?.EmployeeExerciceHoliday
                },
            };
            SettingsOptions = SettingsOptions ?? (await AppContext.Current.GetSettingOptionssAsync())?.FirstOrDefault();
            // Holidays appear on the report only when options were found and ShowHolidays is set;
            // missing options count as false.
            bool showHolidayState = SettingsOptions != null && SettingsOptions.ShowHolidays;
            // A missing options record or a BulletinModelId of 0 selects bulletin_model_02; any
            // other id, for example 1, selects bulletin_model_03.
            ReportViewerViewModel vm = new ReportViewerViewModel()
            {
                Title = "Aperçu - Bulletin",
                TypeId = Id,
                EmbeddedResourceName = (SettingsOptions?.BulletinModelId ?? 0) == 0 ? "Bulletin.bulletin_model_02.rdlc" : "Bulletin.bulletin_model_03.rdlc",
                ReportDataTableList = new List<DataTable>() { await Helper.ReportHelper.GetBulletinData(pool, showHolidayState) },
            };
            return vm;
        }

        private async Task LoadBulletinSummary()
        {
            try
            {
                AppContext dt = AppContext.Current;
                // Holiday bases and income-tax parameters are fetched again on every call. The
                // calculation basis and the CNSS settings are fetched only while they are still
                // null, and the CNSS settings and tax parameters depend on the employee's setting
                // profile.
                SettingBasisHolidays = await dt.GetSettingBasisHolidayssAsync();
                CalculationsBasis = CalculationsBasis ?? (await dt.GetSettingBasissAsync())?.FirstOrDefault();
                SettingCnss = SettingCnss ?? (await dt.GetSettingCnsssAsync(Employee.SettingProfileId))?.FirstOrDefault();
                IncomeTaxParams = (await dt.GetIncomeTaxParamsAsync(Employee.SettingProfileId))?.FirstOrDefault();

                // Takes the first annual record returned for this employee and the period's month
                // number; when nothing comes back, an empty bulletin is used as the starting
                // point.
                var list = await AppContext.Current.GetAnnualEmployeeBulletinAsync(Employee.Id, null, null, (int)_employeebulletin.Period.Months);

                AnnualBulletin = list?.FirstOrDefault() ?? new EmployeeBulletin();

                if (AnnualBulletin != null)
                {
                    // The current bulletin's gross, net, tax and taxable net are added onto the
                    // annual figures, so the report's annual column includes this month.
                    AnnualBulletin.GrossSalary += EmployeeBulletin.GrossSalary;
                    AnnualBulletin.NetSalary += EmployeeBulletin.NetSalary;
                    AnnualBulletin.IncomeTax += EmployeeBulletin.IncomeTax;
                    AnnualBulletin.TaxableNetSalary += EmployeeBulletin.TaxableNetSalary;
                }
                // The list is cleared and rebuilt from scratch, so repeated calls do not duplicate
                // lines; the lines are added in the order the report receives them.
                BulletinDetailLinesList.Clear();
                //we provide information different line
                /// Add Base Salary
                BulletinSummaryExtensions.LoadSummarySalary(BulletinDetailLinesList, CalculationsBasis, FixSalary, NumberOfDays, NumberOfHours, Employee.IsTimetable);

                /// Add UnknownHolidaysAndAbsences
                BulletinSummaryExtensions.LoadSummaryUnknownHolidaysAndAbsences(BulletinDetailLinesList, UnkownHolidays, UnknownAbsence, CalculationsBasis, FixSalary, NumberOfHoursPerDay, Employee.IsTimetable);

                /// Add Holidays
                BulletinSummaryExtensions.LoadSummaryHolidays(BulletinDetailLinesList, HolidayList, CalculationsBasis, SettingBasisHolidays, FixSalary, NumberOfHoursPerDay, Employee.IsTimetable);

                /// Add Solde tout compt
                BulletinSummaryExtensions.LoadSummaryAccountBalance(BulletinDetailLinesList, CalculationsBasis, AccountBalance, EmployeeExerciceHolidays.Balance);

                /// Add Seniority
                BulletinSummaryExtensions.LoadSummarySeniority(BulletinDetailLinesList, Employee, EndDate, (BaseSalary + a_seniority_bounusIdemnityIncludedAmount) ?? 0, AdditionalHoursAmount, SeniorityAmount);

                /// Load Aditional Hours
                BulletinSummaryExtensions.LoadSummaryAddHours(BulletinDetailLinesList, VariableList);

                /// Load Indemnité et bonus de fin
                BulletinSummaryExtensions.LoadSummaryIndeminityBonus(BulletinDetailLinesList, VariableList, NumberOfDays, CalculationsBasis.DaysPerMonths);

                /// Indemnité licienciement
                if (AccountBalance != null)
                {
                    // A dismissal adds the indemnity line. A dismissal that is also IsHard adds a
                    // second line for damages, and that line reuses the code "INDLIC".
                    if (AccountBalance.IsFired)
                    {
                        BulletinDetailLinesList.Add(new Model.BulletinDetailLine()
                        {
                            Code = "INDLIC",
                            Designation = "Indemnité de licenciement",
                            Earning = AccountBalance.IndemnityAmount,
                            EmployeeAmount = AccountBalance.IndemnityAmount
                        });


                        if (AccountBalance.IsHard)
                        {
                            BulletinDetailLinesList.Add(new Model.BulletinDetailLine()
                            {
                                Code = "INDLIC",
                                Designation = "Dommage et intêret",
                                Earning = AccountBalance.DamageAmount,
                                EmployeeAmount = AccountBalance.DamageAmount
                            });
                        }
                    }
                }
                /// Add Socials organizations
                BulletinSummaryExtensions.LoadSummarySocialsOrganizs(BulletinDetailLinesList, VariableList, TaxableGrossSalary);

                /// Add CNSS
                BulletinSummaryExtensions.LoadSummaryAmoCnss(BulletinDetailLinesList, Cnss, SettingCnss, Employee.ContratTypeId);

                /// Add HomeLoan
                if (HomeLoan > 0)
                {
                    // The home-loan interest line is added only for a positive amount and is a
                    // pure deduction, with no base or rate.
                    BulletinDetailLinesList.Add(new Model.BulletinDetailLine()
                    {
                        Code = "PLOG",
                        Designation = "Intérêt sur logement principal",
                        Deduction = HomeLoan
                    });
                }

                /// Add Income Tax
                BulletinDetailLinesList.Add(new Model.BulletinDetailLine()
                {
                    Code = "IR",
                    Designation = "Impôt sur le revenu",
                    Base = EmployeeBulletin.TaxableNetSalary,
                    Rate = 0,
                    EmployeeAmount = EmployeeBulletin.IncomeTax,
                    Deduction = EmployeeBulletin.IncomeTax
                });

                // Unlike the home-loan, advance and rounding lines above and below it, the
                // income-tax line is added on every call, even when the tax is zero.
                if (Css > 0)
                {
                    // The CSS base adds the contribution back onto the net salary; for example, a
                    // net of 9800 with a CSS of 200 gives a base of 10000.
                    BulletinDetailLinesList.Add(new Model.BulletinDetailLine()
                    {
                        Code = "CSS",
                        Designation = "C.S.S",
                        Base = EmployeeBulletin.NetSalary + EmployeeBulletin.Css,
                        Rate = IncomeTaxParams.CssRate,
                        Deduction = EmployeeBulletin.Css
                    });
                }
                if (Advance > 0)
                {
                    // An advance or loan repayment is booked both as an employer amount and as a
                    // deduction from pay.
                    BulletinDetailLinesList.Add(new Model.BulletinDetailLine()
                    {
                        Code = "AVC",
                        Designation = "Avance / Prêts",
                        EmployerAmount = Advance,
                        Deduction = Advance
                    });
                }
                if (Round > 0)
                {
                    // A positive rounding amount is added as an earning, bringing the net up to
                    // the whole dirham.
                    BulletinDetailLinesList.Add(new Model.BulletinDetailLine()
                    {
                        Code = "ARRD",
                        Designation = "Arrondi au DH supérieur",
                        EmployeeAmount = Round,
                        Earning = Round
                    });
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and alerted. Lines added before the exception stay in the
                // list, so the summary can be partial.
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
        }

        private async Task InitHolidays()
        {
            try
            {
                AppContext c = AppContext.Current;
                // All of the employee's holidays are fetched, and the filtering by period happens
                // locally in the loop below.
                var holidays = await c.GetEmployeeHolidaysAsync(employeeId: Employee.Id);
                foreach (var item in holidays)
                {
                    // A holiday is taken when any of its days falls inside the bulletin period, and
                    // each HolidayId is added only once. Its dates are then clipped to the period.
                    // For example, with a period of 1–31 March, a holiday from 25 February to 5
                    // March becomes 1 March to 5 March.
                    if (!HolidayList.Any(a => a.HolidayId == item.Id) && (
                        item.StartDate <= EndDate && item.EndDate >= StartDate))
                    {
                        HolidayList.Add(new EmployeeBulletinHolidayViewModel()
                        {
                            HolidayId = item.Id,
                            Type = item.TypeId,
                            Raison = item.RaisonId,
                            Start = StartDate > item.StartDate ? StartDate : item.StartDate,
                            End = EndDate > item.EndDate ? item.EndDate : EndDate
                        });
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors are only logged here, with no alert, so a failed fetch leaves HolidayList
                // as it was.
                Logger.TraceLog(Constant.Project, ex);
            }
        }

        private async Task CreateWorkStop(DateTime start)
        {
            // Links the work stop to this bulletin and employee. It is declared today, and its
            // observation quotes the bulletin period formatted as dd/MM/yyyy.
            EmployeeWorkStoping stop = new EmployeeWorkStoping()
            {
                BulletinId = Id,
                StartDate = start,
                EmployeeId = EmployeeId,
                DeclarationDate = DateTime.Today,
                SituationId = 2,
                Observation = $"STC - Bulletin {StartDate:dd/MM/yyyy} - {EndDate:dd/MM/yyyy}"
            };

            await AppContext.Current.SaveEmployeeWorkStopingAsync(stop);
        }

        public async Task UnValidate()
        {
            AppContext c = AppContext.Current;
            // Clears the validation flag and persists it before reloading, so LoadData sees the
            // bulletin as no longer validated.
            EmployeeBulletin.IsValidated = false;
            await c.SaveEmployeeBulletinAsync(EmployeeBulletin);
            // Reopening also undoes what Validate booked (LoadData, EmployeeBulletinViewModel.LoadData.cs).
            await LoadData();
        }

        public async Task LoadAdditionalsHours()
        {
            try
            {
                var list = await AppContext.Current.GetAdditionalHourssAsync(Id, EmployeeId);
                // A new collection replaces the old one, and a null result becomes an empty
                // collection. The handlers below therefore have to be attached to the new instance
                // and to each loaded item.
                AdditionalHoursList = new ObservableCollection<AdditionalHoursViewModel>(list?.ConvertAll(a => new AdditionalHoursViewModel(a)) ?? new List<AdditionalHoursViewModel>());
                AdditionalHoursList.CollectionChanged += (sender, e) =>
                {
                    // Adding or removing entries, and editing any loaded entry, raises
                    // CurrentMonthsAddtionalHours so the hour totals are re-read. The final call
                    // raises it once for the freshly loaded list.
                    base.RaisePropertyChanged("CurrentMonthsAddtionalHours", false);
                };
                AdditionalHoursList?.ToList().ForEach(a => a.PropertyChanged += (sender, e) =>
                {
                    base.RaisePropertyChanged("CurrentMonthsAddtionalHours", false);
                });
                base.RaisePropertyChanged("CurrentMonthsAddtionalHours", true);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
            }
        }

        /// <summary>
        /// True when any holiday starts before StartDate or ends after EndDate, for example one
        /// ending a day after EndDate; a null list gives false. DoCalculate uses it to refuse
        /// calculation.
        /// </summary>
        private bool HolidaysValid => HolidayList == null ? false : HolidayList.Any(a => a.Start < StartDate || a.End > EndDate);

        private void DoCalculate(object obj)
        {
            // Loading ends here only on the out-of-period holiday branch. When that check passes,
            // an employee who is neither intern nor occasional gets no computation, yet HasChanged
            // is still set.
            StartLoading();
            if (HolidaysValid)
            {
                Utility.AlerteError("la date de début et la date fin de congé ne pouvent pas être hors de période de ce bulletin");
                EndLoading();
            }
            else
            {
                if (AppHelper.IsIntern(Employee))
                {
                    ComputePermanentsNetSalary();

                }
                else if (AppHelper.IsOccasional(Employee))
                {
                    ComputeOccasionnelsNetSalary();

                }
                HasChanged = true;
            }
        }

        public async Task<RapportBulletinDetail> GetBulletinDetails()
        {
            // IsAsyncHandler is cleared before loading. The record then built has the same shape
            // as the one GetReportVMAsync prints, so callers get the data without opening the
            // viewer.
            IsAsyncHandler = false;
            await LoadDataAsync();
            return new RapportBulletinDetail()
            {
                Company = AppContext.Current.Company,
                Bulletin = _employeebulletin,
                Annual = AnnualBulletin,
                Employee = this.Employee,
                Details = BulletinDetailLinesList.ToList(),
                Holidays = EmployeeExerciceHolidays?.EmployeeExerciceHoliday
            };
        }

        public async Task Calculate()
        {
            _externalCalcule = true;
            // Activities are initialised before data loads. Unlike DoCalculate, this path skips
            // the holiday period check, awaits the permanent computation and saves at the end.
            InitiActivities();
            await LoadDataAsync();
            if (AppHelper.IsIntern(Employee))
            {
                await ComputePermanentsNetSalary();

            }
            else if (AppHelper.IsOccasional(Employee))
            {
                ComputeOccasionnelsNetSalary();

            }
            await Save();
            _externalCalcule = false;
        }

        private void HomeLoanEdit(object obj)
        {
            // The employee is stored under "SelectedEmployeeForBulletin" before the dialog is
            // created, so the dialog can read it. ShowDialog blocks until the dialog closes, and
            // only then is the modal state hidden.
            ShowModal();
            this.HomeLoanItem = null;
            Utility.Set(AppContext.Items, "SelectedEmployeeForBulletin", Employee);
            Paie.Views.Dialog.HomeLoanDialog dialog = new Paie.Views.Dialog.HomeLoanDialog();
            dialog.ShowDialog();
            HideModal();
        }

        private void AddNew(object name)
        {
            // Unknown names fall through the switch, so nothing is added for them.
            switch (name.ToString())
            {
                case "AdditionalHours":
                    // A new hour entry starts on StartDate, and its date picker is bounded to the
                    // bulletin period. Its handler raises CurrentMonthsAddtionalHours with true,
                    // whereas the handlers attached in LoadAdditionalsHours pass false.
                    AdditionalHoursViewModel d = new AdditionalHoursViewModel() { Date = this.StartDate, DisplayDateStart = StartDate, DisplayDateEnd = EndDate };
                    d.PropertyChanged += (object sender, PropertyChangedEventArgs e) =>
                    {
                        RaisePropertyChanged("CurrentMonthsAddtionalHours", true);
                    };
                    AdditionalHoursList.Add(d);
                    break;
                case "LoanAdvance":
                    // A new loan entry gets the same date defaults as an hour entry, but no change
                    // handler.
                    LoanRefundViewModel f = new LoanRefundViewModel() { Date = this.StartDate, DisplayDateStart = StartDate, DisplayDateEnd = EndDate };
                    LoanList.Add(f);
                    break;
                case "Holiday":
                    // A new holiday starts as a single whole day on StartDate. Any later edit
                    // recounts the taken holidays and marks the bulletin changed.
                    EmployeeBulletinHolidayViewModel bh = new EmployeeBulletinHolidayViewModel()
                    {
                        Start = StartDate,
                        End = StartDate,
                        Type = HolidayTypeEnum.WholeDay,
                        DisplayDateStart = StartDate,
                        DisplayDateEnd = EndDate,

                    };
                    bh.PropertyChanged += (object sender, PropertyChangedEventArgs e) =>
                    {
                        CalculateCurrentTakenHolidays(true);
                        HasChanged = true;
                    };
                    HolidayList.Add(bh);
                    break;
            }
        }

        private async Task ExecutePermanentsActivitiesAsync()
        {
            // Activities run one at a time in collection order, and each receives this view model
            // and is awaited before the next starts.
            foreach (var activity in PermanentsActivities)
                await activity.ExecuteAsync(this);
        }

        #endregion ----------------------Methods--------------------------
    }
}
