/*
 * Drives a screen that edits an employee's home loan and builds its month-by-month repayment
 * schedule. LoadDataAsync takes the selected employee from the shared AppContext.Items store, then
 * loads that employee's first loan and its schedule items. Calculate rebuilds the schedule from
 * Amount, Monthly, Rate and Date. It sets replaced rows aside in _OldhomeLoanItemsList and hands
 * their database ids to new rows with the same Order. Save writes the loan header first, then the
 * changed items under the header's id, and finally deletes any leftover old rows. ReclalateSummary
 * keeps the month count and totals current and marks the model as changed.
 */
using MiteNia.Common.Log;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static MiteNia.Common.Util.Utility;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class EmployeeHomeLoanViewModel : ViewModelBase
    {
        private Employee _employee;
        private EmployeeHomeLoan _employeehomeloan;
        /// <summary>
        /// Schedule rows replaced by Calculate that still await deletion in Save. It accumulates
        /// across repeated calculations and is set to null once Save deletes them.
        /// </summary>
        private List<EmployeeHomeLoanItemViewModel> _OldhomeLoanItemsList;
        private ObservableCollection<EmployeeHomeLoanItemViewModel> _homeLoanItemsList;
        private List<DSelectItem> _homeLoanTypesList;
        public RelayCommand SaveCommand { set; get; }
        public RelayCommand RemoveCommand { set; get; }
        public RelayCommand CalculateCommand { set; get; }
        public RelayCommand DeleteCommand { get; set; }
        public EmployeeHomeLoan EmployeeHomeLoan
        {
            get
            {
                return _employeehomeloan;
            }
            set
            {
                _employeehomeloan = value;
                // An empty property name, by the INotifyPropertyChanged convention, tells bindings
                // that every property may have changed. A whole new loan refreshes all fields at
                // once.
                RaisePropertyChanged(String.Empty, true);
            }
        }
        public List<DSelectItem> HomeLoanTypesList
        {
            get
            {
                return _homeLoanTypesList;
            }
            set
            {
                _homeLoanTypesList = value;
                RaisePropertyChanged(nameof(HomeLoanTypesList), false);
            }
        }
        public ObservableCollection<EmployeeHomeLoanItemViewModel> HomeLoanItemsList
        {
            get
            {
                // A null backing field yields a fresh empty collection on every read, so callers
                // can count and enumerate without null checks.
                return _homeLoanItemsList == null ? new ObservableCollection<EmployeeHomeLoanItemViewModel>() : _homeLoanItemsList;
            }
            set
            {
                _homeLoanItemsList = value;
                RaisePropertyChanged(nameof(HomeLoanItemsList), false);
            }
        }
        public System.Guid Id
        {
            get
            {
                return _employeehomeloan.Id;
            }
            set
            {
                _employeehomeloan.Id = value;
                RaisePropertyChanged(nameof(Id), false);
            }
        }
        public System.Guid EmployeeId
        {
            get
            {
                return _employeehomeloan.EmployeeId;
            }
            set
            {
                _employeehomeloan.EmployeeId = value;
                RaisePropertyChanged(nameof(EmployeeId), false);
            }
        }
        public HomeLoanEnum Type
        {
            get
            {
                return _employeehomeloan.TypeId;
            }
            set
            {
                _employeehomeloan.TypeId = value;
                RaisePropertyChanged(nameof(Type), false);
            }
        }
        /// <summary>
        /// Type and TypeId both wrap the same TypeId field, one as the enum and one as its integer
        /// value for binding. Each setter raises only its own name.
        /// </summary>
        public int TypeId
        {
            get
            {
                return (int)_employeehomeloan.TypeId;
            }
            set
            {
                _employeehomeloan.TypeId = (HomeLoanEnum)value;
                RaisePropertyChanged(nameof(TypeId), false);
            }
        }
        public System.DateTime Date
        {
            get
            {
                return _employeehomeloan.Date;
            }
            set
            {
                _employeehomeloan.Date = value;
                RaisePropertyChanged(nameof(Date), false);
            }
        }

        public double Amount
        {
            get
            {
                return _employeehomeloan.Amount;
            }
            set
            {
                _employeehomeloan.Amount = value;
                RaisePropertyChanged(nameof(Amount), false);
            }
        }
        public double Monthly
        {
            get
            {
                return _employeehomeloan.Monthly;
            }
            set
            {
                _employeehomeloan.Monthly = value;
                RaisePropertyChanged(nameof(Monthly), false);
            }
        }
        public double Rate
        {
            get
            {
                return _employeehomeloan.Rate;
            }
            set
            {
                _employeehomeloan.Rate = value;
                RaisePropertyChanged(nameof(Rate), false);
            }
        }
        public DateTime? AutorisationDate
        {
            get
            {
                return _employeehomeloan.AutorisationDate;
            }
            set
            {
                _employeehomeloan.AutorisationDate = value;
                RaisePropertyChanged(nameof(AutorisationDate), false);
            }
        }
        public DateTime? ResidenceDate
        {
            get
            {
                return _employeehomeloan.ResidenceDate;
            }
            set
            {
                _employeehomeloan.ResidenceDate = value;
                RaisePropertyChanged(nameof(ResidenceDate), false);
            }
        }
        public int? NumberOfMonths => HomeLoanItemsList?.Count;
        public double? TotalBenifit => HomeLoanItemsList?.Sum(a => a.Benefit);
        /// <summary>
        /// Total repaid across the schedule: the sum of principal plus interest over all rows.
        /// </summary>
        public double? TotalAmount => HomeLoanItemsList?.Sum(a => a.Principal + a.Benefit);
        public override object Initialize(Dictionary<string, object> items)
        {
            CalculateCommand = new RelayCommand(Calculate);
            CloseCommand = new RelayCommand((op) => CloseAction.Invoke());
            // Saving is allowed only after an edit or a recalculation has set HasChanged. Deleting
            // is allowed only once the loan has a non-empty Id.
            SaveCommand = new RelayCommand(Save, (param) => this.HasChanged);
            DeleteCommand = new RelayCommand(Remove, op => Id != Guid.Empty);

            // async void: Initialize returns before the loan and its items have arrived.
            LoadDataAsync();
            return this;
        }

        private async void Remove(object obj)
        {
            try
            {
                await AppContext.Current.DeleteEmployeeHomeLoanAsync(Id);
                "💾 Vos informations ont été enregistrées avec succès.".AlerteSuccess();
                CloseAction.Invoke();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                "⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!".AlerteError();
            }
        }

        public override async void Save(object obj = null)
        {
            try
            {

                // The header is saved first because each item needs the stored loan's Id as its
                // HomeLoanId. The returned entity replaces the local one, so that Id is available
                // to the loop below.
                _employeehomeloan.EmployeeId = _employee.Id;
                _employeehomeloan = await AppContext.Current.SaveEmployeeHomeLoanAsync(_employeehomeloan);
                // Only rows flagged HasChanged are written. Each returned Id is copied back, so a
                // later save updates the row instead of inserting it again.
                foreach (var item in this.HomeLoanItemsList.Where(a => a.HasChanged))
                {
                    item.HomeLoanId = _employeehomeloan.Id;
                    var litem = await AppContext.Current.SaveEmployeeHomeLoanItemAsync(item.EmployeeHomeLoanItem);
                    item.Id = litem.Id;
                }
                // Deletions come last. These are rows the recalculation left without a successor
                // with the same Order.
                if (_OldhomeLoanItemsList != null && _OldhomeLoanItemsList.Any())
                {
                    foreach (var item in _OldhomeLoanItemsList)
                    {
                        await AppContext.Current.DeleteEmployeeHomeLoanItemAsync(item.Id);
                    }
                    _OldhomeLoanItemsList = null;

                }
                "💾 Vos informations ont été enregistrées avec succès.".AlerteSuccess();
                // Cleared only after every write succeeded, so a failure keeps the Save command
                // enabled.
                HasChanged = false;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                "⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!".AlerteError();
            }

        }

        private void Calculate(object obj)
        {
            // With an existing schedule, the user must confirm overwriting it; declining leaves
            // everything unchanged.
            if (this.HomeLoanItemsList.Count > 0)
            {
                if (!"êtes-vous sûr pour recalculer, cela exrase tous vos informations ?".AlerteQuestion())
                    return;
            }
            _OldhomeLoanItemsList = (_OldhomeLoanItemsList ?? new List<EmployeeHomeLoanItemViewModel>()).Concat(this.HomeLoanItemsList).ToList();
            this.HomeLoanItemsList = new ObservableCollection<EmployeeHomeLoanItemViewModel>();
            // Amortisation: each month's interest is the remaining balance times Percent(Rate)/12,
            // and the rest of Monthly repays principal. Example with Amount 1000, Monthly 300 and
            // Percent(Rate) = 0.12: month 1 has interest 10, principal 290, balance 710. Month 2
            // has 7.1, 292.9, 417.1. Month 3 has 4.171, 295.829, 121.271. The loop then stops
            // because 121.271 is not above 300, and a final row repays the remaining 121.271.
            double total = Amount;
            DateTime date = Date;
            int order = 1;
            // A do-while, so at least one regular row is produced whatever the amount.
            do
            {
                // Stops runaway schedules, for example when Monthly barely covers the interest,
                // after 401 rows. The rows built so far are discarded.
                if (HomeLoanItemsList.Count > 400)
                {
                    "le  nombre de mois dépasse 400, essayer avec une autre configuration".AlerteError();
                    HomeLoanItemsList.Clear();
                    return;
                }

                // An old row with the same Order gives its database Id to the new row and leaves
                // the pending-delete list, so Save updates it instead of deleting and reinserting.
                // Only rows built in this loop reuse ids.
                var old = _OldhomeLoanItemsList?.FirstOrDefault(a => a.Order == order);
                var model = new EmployeeHomeLoanItemViewModel()
                {
                    Date = date,
                    Order = order++,
                    Benefit = total * AppHelper.Percent(Rate) / 12
                };
                model.Principal = Monthly - model.Benefit;
                total = total - model.Principal;
                model.Balance = total;
                // Editing any single row refreshes the totals and marks the loan as changed.
                model.PropertyChanged += (s, e) => ReclalateSummary();
                HomeLoanItemsList.Add(model);
                date = date.AddMonths(1);
                if (old != null)
                {
                    model.Id = old.Id;
                    _OldhomeLoanItemsList.Remove(old);
                }
            } while (total > Monthly);
            // The final row pays off exactly the remaining balance, with interest on that balance,
            // so its Balance ends at 0.
            if (total > 0)
            {
                var littem = new EmployeeHomeLoanItemViewModel()
                {
                    Date = date,
                    Order = order++,
                    Benefit = total * AppHelper.Percent(Rate) / 12,
                    Principal = total
                };
                total = total - littem.Principal;
                littem.Balance = total;
                littem.PropertyChanged += (s, e) => ReclalateSummary();
                HomeLoanItemsList.Add(littem);
                date = date.AddMonths(1);
            }
            ReclalateSummary();
        }
        private void ReclalateSummary()
        {
            // Any schedule or row change marks the loan as dirty, which enables SaveCommand.
            HasChanged = true;
            RaisePropertyChanged(nameof(NumberOfMonths), false);
            RaisePropertyChanged(nameof(TotalBenifit), false);
            RaisePropertyChanged(nameof(TotalAmount), false);
        }
        private async void LoadDataAsync()
        {
            // The selected employee is passed in through the shared item store and removed once
            // read, so it is consumed by this screen only.
            if (AppContext.Items.Existe("SelectedEmployeeForBulletin"))
            {
                _employee = AppContext.Items.Get<Employee>("SelectedEmployeeForBulletin");
                AppContext.Items.Remove("SelectedEmployeeForBulletin");
            }
            if (_employee != null)
            {
                var loans = await AppContext.Current.GetEmployeeHomeLoansAsync(_employee.Id);
                if (loans != null && loans.Any())
                {
                    // Only the first loan returned for the employee is edited here.
                    EmployeeHomeLoan = loans.FirstOrDefault();
                    var list = await AppContext.Current.GetEmployeeHomeLoanItemsAsync(EmployeeHomeLoan.Id) ?? new List<EmployeeHomeLoanItem>();
                    HomeLoanItemsList = new ObservableCollection<EmployeeHomeLoanItemViewModel>(list.ConvertAll(a => new EmployeeHomeLoanItemViewModel(a)));
                }
            }
            HomeLoanTypesList = AppHelper.GetHomeLoanTypes();
            HomeLoanItemsList.CollectionChanged += (e, s) => ReclalateSummary();
            // Loaded rows need the same per-row hook that Calculate attaches to the rows it
            // builds.
            HomeLoanItemsList.ToList().ForEach(a => a.PropertyChanged += (e, s) => ReclalateSummary());
            ReclalateSummary();
            // Reset after ReclalateSummary, which sets HasChanged, so a freshly loaded loan does
            // not appear modified.
            HasChanged = false;
        }
        public EmployeeHomeLoanViewModel()
        {
            _employeehomeloan = new EmployeeHomeLoan()
            {
                Date = DateTime.Today,
                TypeId = HomeLoanEnum.Main
            };
        }
        public EmployeeHomeLoanViewModel(EmployeeHomeLoan employeehomeloan)
        {
            this._employeehomeloan = employeehomeloan;
        }
    }
}
