/*
 * Simulates payslips by running a fixed chain of activities over an EmployeeBulletinViewModel,
 * both forward and in reverse. CalculateNetSalary runs the chain once for the employee as given.
 * CalculateBaseSalary and CalculateIndemnitiesBonusSalary instead adjust a guess (the base salary,
 * or indemnity amounts spread over bonus settings) and rerun the chain until the computed net
 * equals employee.NetSalary or an iteration cap is reached. Each simulation takes its period from
 * AppContext.Current and is flagged IsSimulation.
 */
using static MiteNia.Common.Util.Utility;
using MiteNia.Common.workflow;
using MiteNia.Paie.Service.Data;
using MiteNia.WPF.Paie.ViewModel;
using MiteNia.WPF.Paie.ViewModel.Activities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.Helper
{
    class SalaryCalculator
    {
        /// <summary>
        /// Payslip activities, run in list order on every Calculate call; the constructor fills the
        /// list once.
        /// </summary>
        private IList<IActivity<EmployeeBulletinViewModel>> PermanentsActivities;

        public SalaryCalculator()
        {
            InitiActivities();
        }

        /// <summary>
        /// Forward simulation: one pass of the chain, then the variables' indemnity and bonus
        /// values are added on top of the chain's net.
        /// </summary>
        internal async Task<EmployeeBulletinViewModel> CalculateNetSalary(Employee employee, List<VariableViewModel> variables = null)
        {
            // StartDate is the first day of the period's month in the exercise start year, e.g.
            // period month 3 gives the 1st of March of that year; EndDate is today.
            var vm = new EmployeeBulletinViewModel
            {
                Period = AppContext.Current.Period,
                Employee = employee,
                IsSimulation = true,
                StartDate = new DateTime(AppContext.Current.Exercice.StartDate.Value.Year, (int)AppContext.Current.Period.Months, 1),
                EndDate = DateTime.Today,
                VariableList = variables,
            };
            vm = await Calculate(vm);
            // Net is the chain's a_netSalary plus the Value of every variable carrying a
            // SettingIndemnityBonusEmployee, e.g. 4200 plus indemnities of 300 and 500 gives 5000.
            vm.NetSalary = vm.a_netSalary + vm.VariableList.Where(a => a.SettingIndemnityBonusEmployee != null).Sum(a => a.SettingIndemnityBonusEmployee.Value);
            vm.GrossSalary = vm.a_taxableGrossSalary + vm.Indemnity + vm.Bonus - vm.SeniorityAmount;
            return vm;
        }

        private async Task<EmployeeBulletinViewModel> Calculate(EmployeeBulletinViewModel vm)
        {
            await ExecutePermanentsActivitiesAsync(vm);
            return vm;
        }

        /// <summary>
        /// Reverse simulation: searches for the BaseSalary whose computed net equals
        /// employee.NetSalary, writing each guess into vm.Employee.BaseSalary before rerunning the
        /// chain.
        /// </summary>
        internal async Task<EmployeeBulletinViewModel> CalculateBaseSalary(Employee employee, List<VariableViewModel> variables)
        {
            var vm = new EmployeeBulletinViewModel
            {
                Period = AppContext.Current.Period,
                Employee = employee,
                IsSimulation = true,
                StartDate = new DateTime(AppContext.Current.Exercice.StartDate.Value.Year, (int)AppContext.Current.Period.Months, 1),
                EndDate = DateTime.Today,
                VariableList = variables,
            };
            var netSalary = employee.NetSalary;
            var baseSalary = 1.8 * netSalary;

            var max_times = 1000;
            // At most 1000 passes; only an exact match of computed and target net ends the loop
            // early, otherwise the payslip of the last guess is returned.
            for (int i = 0; i < max_times; i++)
            {
                vm.Employee.BaseSalary = baseSalary;
                vm = await Calculate(vm);
                vm.NetSalary = vm.a_netSalary + vm.VariableList.Where(a => a.SettingIndemnityBonusEmployee != null).Sum(a => a.SettingIndemnityBonusEmployee.Value);
                vm.GrossSalary = vm.a_taxableGrossSalary + vm.Indemnity + vm.Bonus - vm.SeniorityAmount;
                // Relative error against the computed net, so the guess is scaled by 1 minus or
                // plus it: starting at 1.8 × 5000 = 9000 and computing 6000 gives 1000/6000 ≈
                // 0.167, so 9000 becomes 7500.
                var minus = Math.Abs(vm.NetSalary - netSalary) * 1 / vm.NetSalary;
                if (vm.NetSalary > netSalary)
                {
                    baseSalary -= minus * baseSalary;
                }
                else if (vm.NetSalary < netSalary)
                {
                    baseSalary += minus * baseSalary;
                }
                else { break; }
            }
            return vm;
        }

        /// <summary>
        /// Finds indemnity amounts that bring the computed net to employee.NetSalary, filling the
        /// given settings in enumeration order and moving to the next one once the current amount
        /// exceeds its cap.
        /// </summary>
        internal async Task<IEnumerable<SettingIndemnityBonusEmployee>> CalculateIndemnitiesBonusSalary(Employee employee, IEnumerable<SettingIndemnityBonus> settingIndemnityBonus)
        {
            if (settingIndemnityBonus.IsNullOrEmpty())
            {
                return Enumerable.Empty<SettingIndemnityBonusEmployee>();
            }
            var vm = new EmployeeBulletinViewModel
            {
                Period = AppContext.Current.Period,
                Employee = employee,
                IsSimulation = true,
                StartDate = new DateTime(AppContext.Current.Exercice.StartDate.Value.Year, (int)AppContext.Current.Period.Months, 1),
                EndDate = DateTime.Today,
                VariableList = new List<VariableViewModel>(),
            };
            var netSalary = employee.NetSalary;
            // First guess is the gap between base salary and target net, e.g. base 4000 and net
            // 5000 give 1000.
            var indemAmount = Math.Round( Math.Abs(employee.BaseSalary - employee.NetSalary) , 2);
            // Ends after 1500 passes, or on an exact net match when the amount fits the current
            // cap or no setting is left.
            var max_times = 1500;
            var i = 0;
            var indemIterator = settingIndemnityBonus.GetEnumerator();
            indemIterator.MoveNext();
            var curentIndem = indemIterator.Current;
            while (i<max_times)
            {
                // Cap for the current setting is its TaxableStartAmout when positive, otherwise
                // 1500.
                var IndemMaxValue =  curentIndem.TaxableStartAmout > 0 ?  curentIndem.TaxableStartAmout : 1500;
                var indemnity = CreateOrUpdateIndem(vm, indemAmount, curentIndem);
                vm = await Calculate(vm);
                vm.NetSalary = vm.a_netSalary + vm.VariableList.Where(a => a.SettingIndemnityBonusEmployee != null).Sum(a => a.SettingIndemnityBonusEmployee.Value);
                vm.GrossSalary = vm.a_taxableGrossSalary + vm.Indemnity + vm.Bonus - vm.SeniorityAmount;
                // Error relative to the target, so minus * netSalary is the absolute gap: a target
                // of 5000 and a computed 4800 raise the amount by 200.
                var minus = Math.Abs(vm.NetSalary - netSalary) * 1 / netSalary;
                if (vm.NetSalary > netSalary)
                {
                    indemAmount -= minus * netSalary;
                }
                else if (vm.NetSalary < netSalary)
                {
                    indemAmount += minus * netSalary;
                    indemnity.SalaryShare = indemAmount;
                    // The excess spills into the next setting: with cap 1500 and amount 1800, 300
                    // moves on and this entry's SalaryShare drops to 1500; with no next setting
                    // the current amount keeps growing.
                    if(indemAmount > IndemMaxValue)
                    {
                        if(indemIterator.MoveNext())
                        {
                            indemAmount -= IndemMaxValue;
                            indemnity.SalaryShare -= indemAmount;
                            curentIndem = indemIterator.Current;
                        }
                    }
                }
                else
                {
                    if (indemAmount > IndemMaxValue)
                    {
                        if (indemIterator.MoveNext())
                        {
                            indemAmount -= IndemMaxValue;
                            indemnity.SalaryShare -= indemAmount;
                            curentIndem = indemIterator.Current;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else { break; }
                }
                i++;
            }
            return vm.VariableList.Where(a => a.SettingIndemnityBonusEmployee != null).Select(a=>a.SettingIndemnityBonusEmployee);
        }

        /// <summary>
        /// Looks up the variable already tied to this setting by IndemnityBonusId, so each setting
        /// gets at most one entry; a new entry stores the amount in Value, an existing one receives
        /// it as SalaryShare.
        /// </summary>
        private static VariableViewModel CreateOrUpdateIndem(EmployeeBulletinViewModel vm, double indemAmount, SettingIndemnityBonus indemIterator)
        {
            var indemnity = vm.VariableList.FirstOrDefault(a => a.SettingIndemnityBonusEmployee != null && a.SettingIndemnityBonusEmployee.IndemnityBonusId == indemIterator.Id);
            if (indemnity == null)
            {
                var it = new SettingIndemnityBonusEmployee
                {
                    SettingIndemnityBonus = indemIterator,
                    IndemnityBonusId = indemIterator.Id,
                    Value = indemAmount
                };
                indemnity = new VariableViewModel
                {
                     SettingIndemnityBonusEmployee = it,
                };
                vm.VariableList.Add(indemnity);
            }
            else { indemnity.SalaryShare = indemAmount; }

            return indemnity;
        }

        /// <summary>
        /// Activities are awaited one at a time, so each sees the view model as the earlier ones
        /// left it.
        /// </summary>
        private async Task ExecutePermanentsActivitiesAsync(EmployeeBulletinViewModel vm)
        {
            foreach (var activity in PermanentsActivities)
            {
                await activity.ExecuteAsync(vm);
            }
        }

        private void InitiActivities()
        {
            // Order: init, additional hours, base salary, indemnities and bonuses, seniority,
            // CNSS, other social organizations, income tax; reordering changes what each step
            // finds already computed.
            PermanentsActivities = new List<IActivity<EmployeeBulletinViewModel>>
            {
                new BulletinInitActivity(),
                new ReloadAddtionalHoursActivity(),
                new ButtetinBaseActivity(),//Salaire de base
                new ComputeIndemnityBonusActivity(),
                 new ComputeSeniorityActivity(),
                new CnssComputeActivity(),
                new ComputeSocialOrganizationsActivity(),
                new ComputeIncomeTaxActivity(),
            };
        }
    }
}
