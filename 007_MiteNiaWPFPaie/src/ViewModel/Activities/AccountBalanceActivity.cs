/*
 * Computes the settlement amounts on an employee bulletin's account balance and adds the notice
 * and holiday payouts to the taxable gross salary. It runs as a workflow activity that changes the
 * model in place and returns a completed true result. The fixed salary may first be raised by a
 * seniority rate, and that raised figure drives every amount.
 */
using MiteNia.Common.Util;
using MiteNia.Common.workflow;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.ViewModel.Bulletin;

using System;
using System.Threading.Tasks;
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.WPF.Paie.ViewModel.Activities
{
	/// <summary>
	/// Class AccountBalanceActivity.
	/// Implements the <see cref="MiteNia.Common.workflow.IActivity{MiteNia.WPF.Paie.ViewModel.Bulletin.EmployeeBulletinViewModel}" />
	/// </summary>
	/// <seealso cref="MiteNia.Common.workflow.IActivity{MiteNia.WPF.Paie.ViewModel.Bulletin.EmployeeBulletinViewModel}" />
	class AccountBalanceActivity : IActivity<EmployeeBulletinViewModel>
	{
		/// <summary>
		/// Executes the asynchronous.
		/// </summary>
		/// <param name="model">The model.</param>
		/// <returns>Task&lt;System.Boolean&gt;.</returns>
		public Task<bool> ExecuteAsync(EmployeeBulletinViewModel model)
		{
			if (model.AccountBalance != null)
			{
				model.AccountBalance.Salary = model.BaseSalary;
				// Non-amicable balances are zeroed here, so they keep indemnity or damages only if
				// the fired branch below recomputes them.
				if (!model.AccountBalance.IsAmicably)
				{
					model.AccountBalance.IndemnityAmount = 0;
					model.AccountBalance.DamageAmount = 0;
				}

				double fixSalary = model.FixSalary;

				// The seniority raise applies only when automatic seniority is enabled and the
				// employee is permanent with an entry date.
				if (model.SettingsOptions != null && model.SettingsOptions.SeniorityAuto && model.Employee.EntryDate != null && AppHelper.IsPermanent(model.Employee))
				{
					fixSalary += Math.Round((fixSalary * IRHelper.GetEmployeeSeniorityRate(model.Employee.EntryDate.Value, model.AccountBalance.EndDate)).Percent(), 2);
				}

				if (model.AccountBalance.IsFired)
				{
					// A missing entry date gives 0 years; otherwise 400 days gives 1.10, rounded
					// up to 2 years.
					double seniorityYears = (model.AccountBalance.EndDate - model.Employee.EntryDate)?.TotalDays / 365 ?? 0;
					seniorityYears = Math.Ceiling(seniorityYears);

					double seniorityHours = AppHelper.GetIndemintyHours(seniorityYears);
					double totalDaysIndenity = seniorityHours / model.CalculationsBasis.HoursPerDay;

					if (!model.AccountBalance.IsAmicably)
					{
						model.AccountBalance.IndemnityAmount = 0;
						model.AccountBalance.DamageAmount = 0;

						model.AccountBalance.IndemnityAmount = Math.Round(fixSalary * totalDaysIndenity / model.CalculationsBasis.DaysPerMonths, 2);
						if (model.AccountBalance.IsHard)
						{
							// Damages are 1.5 months of fixSalary per year, capped at 36: 2 years
							// gives 3 × fixSalary, and 30 years gives 36 × fixSalary.
							model.AccountBalance.DamageAmount = (((1.5 * seniorityYears) <= 36) ? (1.5 * seniorityYears) : 36) * fixSalary;
						}
					}
				}

				// Notice days are converted to months: 1 month plus 13 days at 26 days per month
				// gives 1.5 × fixSalary.
				model.AccountBalance.NoticeAmount = Math.Round((model.AccountBalance.NoticeMounths + model.AccountBalance.NoticeDays / model.CalculationsBasis.DaysPerMonths) * fixSalary, 2);
				
				if (model.EmployeeExerciceHolidays != null)
				{
					model.AccountBalance.HolidaysAmount = Math.Round(model.EmployeeExerciceHolidays.Balance * fixSalary / model.CalculationsBasis.DaysPerMonths, 2);
				}
				
				// Only the notice and holiday amounts are added here; indemnity and damages are
				// left out of the taxable gross.
				model.a_taxableGrossSalary += model.AccountBalance.NoticeAmount + model.AccountBalance.HolidaysAmount;
			}

			return Task.FromResult(true);
		}
	}
}
