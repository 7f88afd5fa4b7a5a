/*
 * Runs a reverse salary simulation for one employee, in one of two modes: it finds the base salary
 * that yields a target net salary, or it finds amounts for the selected indemnities and bonuses.
 * LoadDataAsync takes the employee from AppContext.Items under "SelectedEmployeeForSimulation" and
 * loads the indemnity/bonus settings as selectable rows. CalculateAsync writes the target net
 * salary into that same employee object and calls the SalaryCalculator for the chosen mode.
 * CloseDialog records in ApplySimulation whether the result is to be applied, and
 * CalculatedIndemnities holds the per-indemnity amounts from the last indemnity-mode run.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiteNia.WPF.Paie.ViewModel
{
    internal class CaculateBackViewModel : ViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Starts true, so base-salary mode is the default; false switches CalculateAsync to
        /// solving for indemnity amounts.
        /// </summary>
        private bool _targetBaseSalary = true;
        private List<Bulletin.CalBackIndemnityBonusViewModel> _indemnitiesbonus;
        private double _netSalary;
        private double _baseSalary;
        private bool _enableMultiple;
        private Employee _employee;
        private readonly SalaryCalculator _salaryCalculator;

        #endregion Private Fields

        /// <summary>
        /// Set only in CloseDialog: false when the dialog closes with the "Cancel" parameter, true
        /// otherwise.
        /// </summary>
        internal bool ApplySimulation;

        /// <summary>
        /// Keyed by indemnity/bonus id and filled only by an indemnity-mode calculation; it stays
        /// null if only base-salary mode has run.
        /// </summary>
        internal Dictionary<Guid, double> CalculatedIndemnities;

        #region Commands

        public RelayCommand CalculateCommand { get; set; }

        public RelayCommand CloseCommand { get; set; }

        public double NetSalary
        {
            get => _netSalary;
            set
            {
                _netSalary = value;
                RaisePropertyChanged(nameof(NetSalary));
            }
        }

        public double BaseSalary
        {
            get => _baseSalary;
            set
            {
                _baseSalary = value;
                RaisePropertyChanged(nameof(BaseSalary));
            }

        }

        public List<Bulletin.CalBackIndemnityBonusViewModel> IndemnitiesBonus
        {
            get => _indemnitiesbonus;
            set
            {
                _indemnitiesbonus = value;
                RaisePropertyChanged(nameof(IndemnitiesBonus));
            }
        }

        public bool TargetBaseSalary
        {
            get => _targetBaseSalary;
            set
            {
                _targetBaseSalary = value;
                RaisePropertyChanged(nameof(TargetBaseSalary));
            }
        }

        public bool EnableMultiple
        {
            get => _enableMultiple;
            set
            {
                _enableMultiple = value;
                // Selects or deselects every row at once; when the list is still null, the rows
                // are skipped and only the flag changes.
                IndemnitiesBonus?.ForEach(a => a.IsSelected = value);
                RaisePropertyChanged(nameof(EnableMultiple), true);
            }
        }

        #endregion Commands

        #region Methods

        public override object Initialize(Dictionary<string, object> items = null)
        {
            // Calculate stays disabled until the target net salary is positive; a value of 0 or
            // below keeps the button off.
            CalculateCommand = new RelayCommand(op => CalculateAsync(), op => NetSalary > 0);
            CloseCommand = new RelayCommand(CloseDialog);

            // LoadDataAsync is async void, so Initialize returns before the employee and rows are
            // loaded; its errors are handled inside it.
            LoadDataAsync();
            return base.Initialize(items);
        }

        private void CloseDialog(object parameter)
        {
            // Anything other than the exact string "Cancel" counts as apply, null included: null
            // != "Cancel" gives true.
            ApplySimulation = parameter as string != "Cancel";

            CloseAction?.Invoke();
        }

        private async void CalculateAsync()
        {
            try
            {
                StartLoading();

                // Both calculator calls receive _employee, so the target net salary must be
                // written into it before either branch runs.
                _employee.NetSalary = _netSalary;

                if (TargetBaseSalary)
                {
                    var vm = await _salaryCalculator.CalculateBaseSalary(_employee, new List<VariableViewModel>());
                    BaseSalary = vm.BaseSalary;
                }
                else
                {
                    // The net salary computed with null as the second argument is the floor that
                    // the target is checked against.
                    var minNetSalaryBulletin =
                        await _salaryCalculator.CalculateNetSalary(_employee, null);

                    // Example: a target of 300 against a floor of 350 shows the alert and stops
                    // without calculating any indemnities.
                    if (NetSalary < minNetSalaryBulletin.NetSalary)
                    {
                        Utility.AlerteError($@"Les paramètres d'entrée pour le calcul inverse du salaire et l'ajustement des indemnités ne sont pas corrects.
Le salaire net cible doit être au moins égal au salaire minimum possible sans indemnités ({minNetSalaryBulletin.NetSalary:N2}).
Veuillez augmenter le salaire net cible en conséquence.", false);
                        // Ends loading here because the early return skips the EndLoading call at
                        // the end of the method.
                        EndLoading();
                        return;
                    }

                    var indemsBonus = IndemnitiesBonus.Where(a => a.IsSelected).Select(a => a.SettingIndemnityBonus);
                    var result = await _salaryCalculator.CalculateIndemnitiesBonusSalary(_employee, indemsBonus);

                    // ToDictionary throws if the result repeats an IndemnityBonusId; the catch
                    // below would then show the generic error.
                    CalculatedIndemnities = result.ToDictionary(a => a.IndemnityBonusId, a => a.Value);

                    foreach (var item in IndemnitiesBonus)
                    {
                        // Rows with no entry in the result, including unselected ones, display 0.
                        item.CalculatedAmount = CalculatedIndemnities.TryGetValue(item.Id, out var amount) ? amount : 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("⚠\uFE0F L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
            }

            // Placed after the try/catch so the loading state ends on both success and failure.
            EndLoading();
        }

        public async void LoadDataAsync()
        {
            try
            {
                _employee = Utility.Get<Employee>(AppContext.Items, "SelectedEmployeeForSimulation");

                // Backing fields are set directly; one refresh below shows both values.
                _baseSalary = _employee.BaseSalary;

                var indemList = await AppContext.Current.GetSettingIndemnityBonussAsync();
                _indemnitiesbonus =
                    indemList?.ConvertAll(a => new Bulletin.CalBackIndemnityBonusViewModel(a));
                // An empty property name tells WPF bindings to reread every property, which
                // refreshes both BaseSalary and IndemnitiesBonus.
                RaisePropertyChanged(string.Empty, true);

                // Runs only after a successful load; if an exception occurs earlier, the key stays
                // in AppContext.Items.
                AppContext.Items.Remove("SelectedEmployeeForSimulation");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("⚠\uFE0F L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
            }
        }

        public CaculateBackViewModel()
        {
            _salaryCalculator = new SalaryCalculator();
        }

        #endregion Methods
    }
}
