/*
 * Builds a payroll accounting journal for a WPF screen. Initialize wires the commands and starts
 * LoadDataAsync, which fetches employee tags and exercise periods and then selects the current
 * period; the period setter then triggers Refresh_State. Refresh_State queries bulletins,
 * indemnities and social charges for the selected period and optional tag, and turns them into
 * ordered debit and credit lines in Items. It then forces the journal to balance through the
 * rounding line and publishes both totals. Search resets or reapplies the filters, and Print hands
 * the current Items, with a month and year title, to a report viewer.
 */
using Microsoft.Reporting.WinForms;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace MiteNia.WPF.Paie.ViewModel {
    internal class AccountingJournalViewModel : ViewModelBase {

        #region Properties and Commands

        /// <summary>
        /// Bindable choices for the period picker: one entry per loaded period, plus a "Tout" entry
        /// at index 0 whose Guid.Empty value means all periods.
        /// </summary>
        private List<GDSelectItem<Guid>> _companyExercicePeriodList;

        private GDSelectItem<Guid> _selectedExercicePeriod;

        private ObservableCollection<AccountJournal> _items;

        /// <summary>
        /// Recomputed at the end of Refresh_State; after the balancing step it matches the credit
        /// total.
        /// </summary>
        private double _debitTotal;

        private double _creditTotal;

        public RelayCommand PrintCommand { get; set; }

        public RelayCommand RefreshCommand { get; set; }

        public RelayCommand SearchCommand { get; set; }

        public double DebitTotal {
            get {
                return _debitTotal;
            }

            set {
                _debitTotal = value;
                RaisePropertyChanged("DebitTotal", true);
            }
        }

        public double CreditTotal {
            get {
                return _creditTotal;
            }

            set {
                _creditTotal = value;
                RaisePropertyChanged("CreditTotal", true);
            }
        }

        public List<GDSelectItem<Guid>> CompanyExercicePeriodList {
            get {
                return _companyExercicePeriodList;
            }

            set {
                _companyExercicePeriodList = value;
                RaisePropertyChanged("CompanyExercicePeriodList", true);
            }
        }

        /// <summary>
        /// Full period view models kept beside the select list so that Refresh_State and Print can
        /// read Months for the selected Id. It stays null until LoadDataAsync has fetched the
        /// periods.
        /// </summary>
        private List<CompanyExercicePeriodViewModel> _periodList;

        public GDSelectItem<Guid> SelectedExercicePeriod {
            get {
                return _selectedExercicePeriod;
            }
            set {
                // A null value is ignored, so the view can never clear the selection.
                if (value != null) {
                    _selectedExercicePeriod = value;
                    RaisePropertyChanged("SelectedExercicePeriod", true);
                    // Every accepted assignment rebuilds the journal, even when the same item is
                    // chosen again. Search and LoadDataAsync rely on this to trigger a refresh.
                    Refresh_State();
                }
            }
        }

        public ObservableCollection<AccountJournal> Items {
            get {
                return _items;
            }
            set {
                _items = value;
                RaisePropertyChanged("Items", true);
            }
        }

        /// <summary>
        /// Filled once by LoadDataAsync; a list that is already present is kept.
        /// </summary>
        IList<EmployeeTag> _tagsList;
        public IList<EmployeeTag> TagsList {
            get { return _tagsList; }
            set {
                _tagsList = value;
                RaisePropertyChanged("TagsList", true);
            }
        }
        /// <summary>
        /// Optional filter where null means all employees; its Id is passed as the tag argument to
        /// each journal query in Refresh_State.
        /// </summary>
        EmployeeTag _tag;
        public EmployeeTag Tag {
            get { return _tag; }
            set {
                _tag = value;
                RaisePropertyChanged("Tag", true);
            }
        }
        #endregion

        #region constructeur
        /// <summary>
        /// Items exists from construction, so Refresh_State can clear and fill it without a null
        /// check.
        /// </summary>
        public AccountingJournalViewModel() {
            Items = new ObservableCollection<AccountJournal>();
        }

        #endregion

        #region Methodes

        /// <summary>
        /// Commands are created here rather than in the constructor. LoadDataAsync runs without
        /// being awaited, so this returns before the periods arrive; the first journal build
        /// happens later, when the period is selected.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items = null) {
            RefreshCommand = new RelayCommand(op => Refresh_State());
            PrintCommand = new RelayCommand(Print);
            SearchCommand = new RelayCommand(Search);
            LoadDataAsync();
            return base.Initialize(items);
        }
        private void Search(object name) {

            // The "Reset" parameter clears the tag and returns to the current payroll period. Any
            // other parameter just rebuilds the journal with the current filters.
            if (name as string == "Reset") {
                Tag = null;
                var period = CompanyExercicePeriodList.FirstOrDefault(a => a.Value == AppContext.Current.Period.Id);
                // If the current period is not in the list, the code falls through to a plain
                // refresh with the tag already cleared.
                if (period != null) {
                    // The period setter already refreshes.
                    this.SelectedExercicePeriod = period;
                    return;
                }
            }
            Refresh_State();
        }

        private void Print(object obj) {
            try {
                // For the "Tout" entry no period has the empty Id, so period is null and is never
                // read.
                var period = _periodList.FirstOrDefault(a => a.Id == SelectedExercicePeriod.Value);
                string title = string.Empty;
                // A month name is added only for a specific period; "Tout" gives a title made of a
                // space and the exercise year.
                if (SelectedExercicePeriod.Value != Guid.Empty) {
                    title += string.Format("{0}", AppHelper.GetMonthsName(period.Months));
                }
                // With no current exercise, the null-conditional makes the argument null and only
                // the leading space is appended.
                title += string.Format(" {0}", AppContext.Current.Exercice?.StartDate.Value.Year);


                // Each print gets a fresh TypeId and a single data table, built from a list copy
                // of Items and the title.
                AppContext.Items.Set("ReportViewerViewModel", new ReportViewerViewModel {
                    Title = "Aperçu - journal comptable",
                    TypeId = Guid.NewGuid(),
                    EmbeddedResourceName = "States.st_account_journal_01.rdlc",
                    ReportDataTableList = new List<DataTable>() {
                            ReportHelper.GetJournalData(Items.ToList(),title)
                            }
                });

                // The report view model is stored before the open command runs. If the app view
                // model or its command is null, nothing opens and no error is raised.
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            } catch (Exception e) {
                // Print failures are only logged; unlike loading and refreshing, no alert is
                // shown.
                Logger.TraceLog(LProjectEnum.PAIE_WPF, e);
            }
        }

        async void LoadDataAsync() {
            try {
                // Tags are fetched only when none are loaded, so a repeat call keeps the existing
                // list.
                TagsList = TagsList ?? await AppContext.Current.GetEmployeeTagsAsync();

                var plist = await AppContext.Current.GetCompanyExercicePeriodsAsync();
                // If the service returns null, _periodList stays null and the next line throws
                // into the catch, which alerts and logs.
                _periodList = plist?.ConvertAll(a => new CompanyExercicePeriodViewModel(a));

                CompanyExercicePeriodList = _periodList.ConvertAll(a => new GDSelectItem<Guid> { Text = a.Title, Value = a.Id });
                // "Tout" is inserted after the conversion so that it sits first in the picker.
                CompanyExercicePeriodList.Insert(0, new GDSelectItem<Guid> { Text = "Tout", Value = System.Guid.Empty });
                // Selecting the current period triggers the first Refresh_State through the
                // setter. If that period is not found, FirstOrDefault gives null, the setter
                // ignores it and no journal is built.
                SelectedExercicePeriod = CompanyExercicePeriodList.FirstOrDefault(a => a.Value == AppContext.Current.Period.Id);
            } catch (Exception ex) {
                Utility.AlerteError(ex.Message);
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        /// <summary>
        /// Rebuilds the whole journal, and the order of the Add calls is the order of lines in the
        /// grid and the report. It needs _periodList and SelectedExercicePeriod from LoadDataAsync.
        /// Any failure is shown and logged, and it can leave Items partly filled.
        /// </summary>
        private async void Refresh_State() {
            try {
                // Items is cleared first, so each run starts from an empty journal instead of
                // appending to the previous one.
                Items.Clear();

                // Only the first CNSS and income-tax settings records are used; their accounts
                // label most of the fixed lines.
                var cnssSetting = (await AppContext.Current.GetSettingCnsssAsync()).FirstOrDefault();
                var incomTaxSetting = (await AppContext.Current.GetIncomeTaxParamsAsync()).FirstOrDefault();

                // This is null for "Tout", which makes the date below fall on the exercise's last
                // month.
                var notice = _periodList.FirstOrDefault(a => a.Id == SelectedExercicePeriod.Value);

                // The selected value, Guid.Empty for "Tout", goes to every query together with the
                // optional tag Id.
                var bullentin = await AppContext.Current.GetAnnualEmployeeBulletinAsync(periodId: SelectedExercicePeriod.Value, tagId: Tag?.Id);

                var annual = await AppContext.Current.GetJournalIndemnitiesAsync(SelectedExercicePeriod.Value, null, null, Tag?.Id);
                var socials = await AppContext.Current.GetJournalSocialsAsync(periodId: SelectedExercicePeriod.Value, tagId: Tag?.Id);
                var indemnity = await AppContext.Current.GetJournalAccountAsync(null, SelectedExercicePeriod.Value, null, Tag?.Id);

                // The journal date is the last day of the period's month. Month 4 gives day 1 of
                // month 5 minus one day, the 30th. Month 12 rolls into the next year's January and
                // comes back to the 31st.
                int month = notice != null ? (int)notice.Months : 12;
                var date = new DateTime(AppContext.Current.Exercice.StartDate.Value.Year, month, 1);
                date = date.AddMonths(1).AddDays(-1);

                // Base salary and seniority are always added, even when their sums are zero.
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "Salaire de base",
                    Account = incomTaxSetting.GrossSalaryAccount,
                    Debit = bullentin.Sum(a => a.BaseSalary)
                });
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "Ancienneté légale",
                    Account = incomTaxSetting.SeniorityAccount,
                    Debit = bullentin.Sum(a => a.SeniorityAmount)
                });
                // Overtime appears only when the summed amount is positive, and the same rule
                // holds for each indemnity line below.
                if (bullentin.Sum(a => a.AdditionalHoursAmount) > 0) {
                    Items.Add(new AccountJournal {
                        Date = date,
                        Label = "Heurs supplémentaires",
                        Account = incomTaxSetting.AdditionalHoursAccount,
                        Debit = bullentin.Sum(a => a.AdditionalHoursAmount)
                    });
                }

                // Termination indemnity, damages, paid-leave balance and notice come from
                // GetJournalAccountAsync, and each adds a debit only when it is above zero.
                if (indemnity.IndemnityAmount > 0) {
                    Items.Add(new AccountJournal {
                        Date = date,
                        Label = "Indemnité de licenciement",
                        Account = incomTaxSetting.IndemnityAccount,
                        Debit = indemnity.IndemnityAmount
                    });
                }
                if (indemnity.DamageAmount > 0) {
                    Items.Add(new AccountJournal {
                        Date = date,
                        Label = "Indemnité de dommage et intérêts",
                        Account = incomTaxSetting.DomageAccount,
                        Debit = indemnity.DamageAmount
                    });
                }

                if (indemnity.HolidaysAmount > 0) {
                    Items.Add(new AccountJournal {
                        Date = date,
                        Label = "Solde de congès payé",
                        Account = incomTaxSetting.HolidayAccount,
                        Debit = indemnity.HolidaysAmount
                    });
                }

                if (indemnity.NoticeAmount > 0) {
                    Items.Add(new AccountJournal {
                        Date = date,
                        Label = "Préavis",
                        Account = incomTaxSetting.NoticeAccount,
                        Debit = indemnity.NoticeAmount
                    });
                }

                // Journal annuel des indemnité
                if (annual != null && annual.Any()) {
                    foreach (var row in annual) {
                        // A benefit in kind gets a debit and an equal credit on the same account,
                        // so it is listed but nets to zero. Other indemnities are debit only.
                        if (row.IskindBenefit) {
                            Items.Add(new AccountJournal {
                                Date = date,
                                Label = row.Designation,
                                Account = row.AccountingAccount,
                                Debit = row.Value,
                            });
                            Items.Add(new AccountJournal {
                                Date = date,
                                Label = row.Designation,
                                Account = row.AccountingAccount,
                                Credit = row.Value,
                            });
                        } else {
                            Items.Add(new AccountJournal {
                                Date = date,
                                Label = row.Designation,
                                Account = row.AccountingAccount,
                                Debit = row.Value,
                            });
                        }
                    }
                }

                // Journal annuel des sociaux
                if (socials != null && socials.Any()) {
                    // The employee share of each extra social fund is credited to its salary
                    // account, labelled with a " P.S" suffix.
                    foreach (var social in socials) {
                        Items.Add(new AccountJournal {
                            Date = date,
                            Label = $"{social.Designation} P.S",
                            Account = social.SalaryAccount,
                            Credit = social.SalaryShare
                        });
                    }
                }

                // Net pay owed, advances, employee CNSS, IPE and AMO shares, income tax and CSS
                // are all credits taken from the bulletin sums.
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "Rémunérations dues au personnels",
                    Account = incomTaxSetting.NetSalaryAccount,
                    Credit = bullentin.Sum(a => a.NetSalary)
                });
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "Avances",
                    Account = incomTaxSetting.AdvanceAccount,
                    Credit = bullentin.Sum(a => a.Advance)
                });

                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "C.N.S.S P.S",
                    Account = cnssSetting.SalaryAccount,
                    Credit = bullentin.Sum(a => a.Cnss.SalaryPart())
                });
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "I.P.E P.S",
                    Account = cnssSetting.LostJobSalaryAccount,
                    Credit = bullentin.Sum(a => a.Cnss.JobLostSalaryTax)
                });
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "A.M.O P.S",
                    Account = cnssSetting.AmoSalaryAccount,
                    Credit = bullentin.Sum(a => a.Cnss.AmoWage)
                });
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "Impôts sur le revenu",
                    Account = incomTaxSetting.IncomeTaxAccount,
                    Credit = bullentin.Sum(a => a.IncomeTax)
                });
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "C.S.S",
                    Account = incomTaxSetting.CssAccount,
                    Credit = bullentin.Sum(a => a.Css)
                });

                // The rounding line starts at the summed bulletin rounding and later absorbs any
                // imbalance. It is found again by this label, and FirstOrDefault takes the first
                // line that carries it.
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "Arrondi supérieur",
                    Account = incomTaxSetting.RoundedGainAccount,
                    Debit = bullentin.Sum(a => a.Round)
                });

                // Employer contributions are debited on the CNSS load accounts.
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "C.N.S.S P.P",
                    Account = cnssSetting.LoadAccount,
                    Debit = bullentin.Sum(a => a.Cnss.EmployerPart())
                });
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "I.P.E P.P",
                    Account = cnssSetting.LostJobLoadAccount,
                    Debit = bullentin.Sum(a => a.Cnss.JobLostEmployerTax)
                });
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "A.M.O P.P",
                    Account = cnssSetting.AmoLoadAccount,
                    Debit = bullentin.Sum(a => (a.Cnss.AmoEmployer + a.Cnss.AmoSolidarity))
                });

                // The same employer amounts are credited on the salary-side accounts used for the
                // employee shares. Each employer charge therefore appears once on each side.
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "C.N.S.S P.P",
                    Account = cnssSetting.SalaryAccount,
                    Credit = bullentin.Sum(a => a.Cnss.EmployerPart())
                });
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "I.P.E P.P",
                    Account = cnssSetting.LostJobSalaryAccount,
                    Credit = bullentin.Sum(a => a.Cnss.JobLostEmployerTax)
                });
                Items.Add(new AccountJournal {
                    Date = date,
                    Label = "A.M.O P.P",
                    Account = cnssSetting.AmoSalaryAccount,
                    Credit = bullentin.Sum(a => (a.Cnss.AmoEmployer + a.Cnss.AmoSolidarity))
                });

                // Journal annuel des sociaux
                if (socials != null && socials.Any()) {
                    // Two loops put all employer debits for the extra funds before all their
                    // credits, on the load and employer accounts.
                    foreach (var social in socials) {
                        Items.Add(new AccountJournal {
                            Date = date,
                            Label = $"{social.Designation} P.P",
                            Account = social.LoadAccount,
                            Debit = social.EmployerContribution
                        });
                    }
                    foreach (var social in socials) {
                        Items.Add(new AccountJournal {
                            Date = date,
                            Label = $"{social.Designation} P.P",
                            Account = social.EmployerAccount,
                            Credit = social.EmployerContribution
                        });
                    }
                }

                // Balancing works as balance = credits − debits. Example: credits 10,000.50 and
                // debits 10,000.00 give 0.50, which is added to the rounding debit. A negative
                // balance is added to its credit instead.
                var round = Items.FirstOrDefault(a => a.Label == "Arrondi supérieur");
                var balance = Items.Sum(a => a.Credit) - Items.Sum(a => a.Debit);
                // A zero balance takes the else branch and adds nothing.
                if (balance > 0) {
                    round.Debit += balance;
                } else {
                    round.Credit += Math.Abs(balance);
                }
                // Both totals are read after balancing, so they come out equal up to double
                // precision.
                CreditTotal = Items.Sum(a => a.Credit);
                DebitTotal = Items.Sum(a => a.Debit);
            } catch (Exception ex) {
                // The error message is shown to the user, and the exception is logged for the
                // payroll WPF project.
                Utility.AlerteError(ex.Message);
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex, null);
            }
        }
        #endregion
    }
}
