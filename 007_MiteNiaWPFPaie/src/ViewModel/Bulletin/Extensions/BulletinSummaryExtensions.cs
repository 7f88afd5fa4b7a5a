using MiteNia.Common.Util;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.Model;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MiteNia.WPF.Paie.ViewModel.Bulletin.Extensions
{
	/// <summary>
	/// Class BulletinSummaryExtensions.
	/// </summary>
	public static class BulletinSummaryExtensions
	{
		/// <summary>
		/// The _earning holidays tyes
		/// </summary>
		private static HolidayRaisonEnum[] _earningHolidaysTyes = { HolidayRaisonEnum.Birth, HolidayRaisonEnum.Mariage, HolidayRaisonEnum.AbsenceAllowed };


		/// <summary>
		/// Loads the summary salary.
		/// </summary>
		/// <param name="bulletinDetailLinesList">The bulletin detail lines list.</param>
		/// <param name="settingBasis">The setting basis.</param>
		/// <param name="baseSalary">The base salary.</param>
		/// <param name="numberOfDays">The number of days.</param>
		/// <param name="numberOfHours">The number of hours.</param>
		/// <param name="isTimetable">if set to <c>true</c> [is timetable].</param>
		public static void LoadSummarySalary(this ObservableCollection<BulletinDetailLine> bulletinDetailLinesList, SettingBasis settingBasis, double baseSalary, double numberOfDays, double numberOfHours, bool isTimetable)
		{
			// The daily rate is the monthly salary over DaysPerMonths, so 6000 over 26 days gives
			// a Base of 230.77 and 20 days earns 4615.38.
			var baselLine = new BulletinDetailLine
			{
				Code = "SBASE",
				Designation = "Salaire de base",
				Rate = numberOfDays,
				EmployeeRate = numberOfDays,
				Base = Math.Round(baseSalary / settingBasis.DaysPerMonths,2),
				Earning = Math.Round(numberOfDays * baseSalary / settingBasis.DaysPerMonths, 2),
				EmployeeAmount = Math.Round(numberOfDays * baseSalary / settingBasis.DaysPerMonths, 2),
			};

			// In timetable mode only Base and Rate switch to hours; Earning stays the day-based
			// amount computed above.
			if (isTimetable)
			{
				baselLine.Base = Math.Round(numberOfDays * baseSalary / (settingBasis.DaysPerMonths * numberOfHours),2);
				baselLine.Rate = numberOfHours;
				baselLine.EmployeeRate = numberOfHours;
			}

			bulletinDetailLinesList.Add(baselLine);
		}

		/// <summary>
		/// Loads the summary unknown holidays and absences.
		/// </summary>
		/// <param name="bulletinDetailLinesList">The bulletin detail lines list.</param>
		/// <param name="unknownHolidays">The unknown holidays.</param>
		/// <param name="unknownAbsences">The unknown absences.</param>
		/// <param name="settingBasis">The setting basis.</param>
		/// <param name="baseSalary">The base salary.</param>
		/// <param name="hoursPerDay">The hours per day.</param>
		/// <param name="isTimetable">if set to <c>true</c> [is timetable].</param>
		internal static void LoadSummaryUnknownHolidaysAndAbsences(this ObservableCollection<BulletinDetailLine> bulletinDetailLinesList, double unknownHolidays, double unknownAbsences, SettingBasis settingBasis, double baseSalary, double hoursPerDay, bool isTimetable)
		{
			// This day rate is not rounded, unlike the base salary line.
			var baseSalaryDay = baseSalary / settingBasis.DaysPerMonths;

			if (unknownHolidays > 0)
			{
				var line = new BulletinDetailLine
				{
					Code = "ABS111",
					Designation = "Congés",
					Rate = unknownHolidays,
					Base = baseSalaryDay,
					Earning = unknownHolidays * baseSalaryDay
				};
				if (isTimetable)
				{
					// The hourly base is salary over hoursPerDay times DaysPerMonths, so 6000 over
					// 8 and 26 gives about 28.85 an hour.
					line.Base = baseSalary / (hoursPerDay * settingBasis.DaysPerMonths);
					line.Rate = unknownHolidays * hoursPerDay;
				}

				bulletinDetailLinesList.Add(line);
			}

			// Absences are a Deduction, whereas the holiday line above is an Earning.
			if (unknownAbsences > 0)
			{
				var line = new BulletinDetailLine
				{
					Code = "ABS222",
					Designation = "Absences",
					Rate = unknownAbsences,
					Base = baseSalaryDay,
					Deduction = unknownAbsences * baseSalaryDay
				};
				if (isTimetable)
				{
					line.Base = baseSalary / (hoursPerDay * settingBasis.DaysPerMonths);
					line.Rate = unknownAbsences * hoursPerDay;
				}

				bulletinDetailLinesList.Add(line);
			}
		}

		/// <summary>
		/// Loads the summary holidays.
		/// </summary>
		/// <param name="bulletinDetailLinesList">The bulletin detail lines list.</param>
		/// <param name="holidayList">The holiday list.</param>
		/// <param name="settingBasis">The setting basis.</param>
		/// <param name="settingBasisHolidays">The setting basis holidays.</param>
		/// <param name="baseSalary">The base salary.</param>
		/// <param name="hoursPerDay">The hours per day.</param>
		/// <param name="isTimetable">if set to <c>true</c> [is timetable].</param>
		public static void LoadSummaryHolidays(this ObservableCollection<BulletinDetailLine> bulletinDetailLinesList, IEnumerable<EmployeeBulletinHolidayViewModel> holidayList, SettingBasis settingBasis, IList<SettingBasisHolidays> settingBasisHolidays, double baseSalary, double hoursPerDay, bool isTimetable)
		{
			if (holidayList.Any())
			{
				foreach (var h in holidayList)
				{
					// Days are computed per holiday, so each holiday gets its own line and its own
					// day count.
					var reelHdays = HolidaysExtensions.CalculateHolidays(new List<EmployeeBulletinHolidayViewModel> { h }, settingBasis, settingBasisHolidays);
					var line = new BulletinDetailLine
					{
						Code = $"ABS{h.RaisonId}",
						Designation = AppHelper.GetRaisnText(h.RaisonId.GetValueOrDefault()),
						Rate = reelHdays,
						Base = baseSalary / settingBasis.DaysPerMonths
					};

					// Maternity lines carry no date range in their label; all others show dd/MM,
					// with an end date only when it differs from the start.
					if (h.Raison != HolidayRaisonEnum.Maternity)
					{
						line.Designation += " " + h.Start.ToString("dd/MM");
						if (h.Start != h.End)
						{
							line.Designation += "-" + h.End.ToString("dd/MM");
						}
					}

					// Birth, marriage and assigned absence are paid as earnings, and every other
					// reason is deducted.
					if (!_earningHolidaysTyes.Contains(h.Raison.GetValueOrDefault()))
					{
						// The amount uses the day base, which must be set before the timetable
						// switch below overwrites Base.
						line.Deduction = reelHdays * line.Base;
					}
					else
					{
						line.Earning = reelHdays * line.Base;
					}

					if (isTimetable)
					{
						line.Base = baseSalary / (hoursPerDay * settingBasis.DaysPerMonths);
						// In hours mode Rate uses h.Taken rather than the computed real days, so
						// Rate times Base need not equal the amount above.
						line.Rate = h.Taken * hoursPerDay;
					}
					bulletinDetailLinesList.Add(line);
				}
			}
		}

		/// <summary>
		/// Loads the summary account balance.
		/// </summary>
		/// <param name="bulletinDetailLinesList">The bulletin detail lines list.</param>
		/// <param name="settingBasis">The setting basis.</param>
		/// <param name="acountBalance">The acount balance.</param>
		public static void LoadSummaryAccountBalance(this ObservableCollection<BulletinDetailLine> bulletinDetailLinesList, SettingBasis settingBasis, AccountBalanceViewModel accountBalance, double balance)
		{
			// A missing balance means there is no contract end to settle, so no lines are added.
			if (accountBalance == null)
			{
				return;
			}

			// Notice months are converted to days with DaysPerMonths; 1 month plus 5 days on a
			// 26-day basis gives a Rate of 31.
			if (accountBalance.NoticeDays + accountBalance.NoticeMounths > 0)
			{
				var noticeLine = new BulletinDetailLine
				{
					Code = "PREV",
					Designation = "Préavis",
					Rate = accountBalance.NoticeMounths * settingBasis.DaysPerMonths + accountBalance.NoticeDays,
					EmployeeRate = accountBalance.NoticeMounths * settingBasis.DaysPerMonths + accountBalance.NoticeDays,
					Base = Math.Round(accountBalance.NoticeAmount / (accountBalance.NoticeMounths * settingBasis.DaysPerMonths + accountBalance.NoticeDays), 2),
					Earning = accountBalance.NoticeAmount,
					EmployeeAmount = accountBalance.NoticeAmount
				};

				bulletinDetailLinesList.Add(noticeLine);
			}

			// Base divides by balance, so a zero balance with a positive amount would give an
			// infinite or NaN base.
			if (accountBalance.HolidaysAmount > 0)
			{
				var holidayLine = new BulletinDetailLine
				{
					Code = "CONGP",
					Designation = "Congés payés",
					Rate = balance,
					EmployeeRate = balance,
					Base = Math.Round(accountBalance.HolidaysAmount / balance, 2),
					Earning = accountBalance.HolidaysAmount,
					EmployeeAmount = accountBalance.HolidaysAmount
				};
				bulletinDetailLinesList.Add(holidayLine);
			}
		}

		/// <summary>
		/// Loads the summary seniority.
		/// </summary>
		/// <param name="bulletinDetailLinesList">The bulletin detail lines list.</param>
		/// <param name="employee">The employee.</param>
		/// <param name="endDate">The end date.</param>
		/// <param name="baseSalary">The base salary.</param>
		/// <param name="seniority">The seniority.</param>
		public static void LoadSummarySeniority(this ObservableCollection<BulletinDetailLine> bulletinDetailLinesList, Employee employee, DateTime endDate, double baseSalary, double addHours, double seniority)
		{
			// The line is added only for a positive bonus; employee.EntryDate must have a value
			// here or .Value throws.
			if (seniority > 0)
				bulletinDetailLinesList.Add(new BulletinDetailLine
				{
					Code = "PANC",
					Designation = "Prime d’ancienneté",
					Rate = IRHelper.GetEmployeeSeniorityRate(employee.EntryDate.Value, endDate),
					EmployeeRate = IRHelper.GetEmployeeSeniorityRate(employee.EntryDate.Value, endDate),
					Base = baseSalary + addHours,
					Earning = seniority,
					EmployeeAmount = seniority
				});
		}

		/// <summary>
		/// Loads the summary indeminity bonus.
		/// </summary>
		/// <param name="bulletinDetailLinesList">The bulletin detail lines list.</param>
		/// <param name="varialeList">The varaile list.</param>
		/// <param name="numberOfDays">The number of days.</param>
		/// <param name="daysPeerMonths">The days peer months.</param>
		public static void LoadSummaryIndeminityBonus(this ObservableCollection<BulletinDetailLine> bulletinDetailLinesList, List<VariableViewModel> varialeList, double numberOfDays, double daysPeerMonths)
		{
			// Only indemnities and bonuses with a positive salary share get lines.
			var items = varialeList.Where(a => a.SettingIndemnityBonusEmployee != null && a.SalaryShare > 0);
			if (items.IsNullOrEmpty())
			{
				return;
			}

			foreach (var item in items)
			{
				var bulletineIndemnity = new BulletinDetailLine
				{
					Code = "IP" + item.SettingIndemnityBonusEmployee.Id.ToString().Substring(0, 4).ToUpper(),
					Designation = item.Designation
				};
				var settingindemnitybonus = item.SettingIndemnityBonusEmployee.SettingIndemnityBonus;
				// A prorated bonus is scaled by days worked; 1300 with 20 of 26 days gives 1000.
				var myEarning = settingindemnitybonus.IsProportion ? item.SalaryShare * numberOfDays / daysPeerMonths : item.SalaryShare;
				if(settingindemnitybonus.IsProportion)
				{
					bulletineIndemnity.Rate = numberOfDays;
					bulletineIndemnity.Base = item.SalaryShare / daysPeerMonths;
				}
				bulletineIndemnity.Earning = myEarning;
				bulletinDetailLinesList.Add(bulletineIndemnity);

				// A benefit in kind gets an earning line plus a matching starred deduction with
				// the same amount, so the two cancel out in net pay.
				if (settingindemnitybonus.IskindBenefit)
				{
					var bulletineIndemnity1 = new BulletinDetailLine
					{
						Code = "*IP" + item.SettingIndemnityBonusEmployee.Id.ToString().Substring(0, 4).ToUpper(),
						Designation = item.Designation,
						Rate = bulletineIndemnity.Rate,
						Base = bulletineIndemnity.Base,
						Deduction = myEarning
					};
					bulletinDetailLinesList.Add(bulletineIndemnity1);
				}
			}
		}
		
		/// <summary>
		/// Loads the summary socials organizs.
		/// </summary>
		/// <param name="bulletinDetailLinesList">The bulletin detail lines list.</param>
		/// <param name="varialeList">The varaile list.</param>
		/// <param name="baseSalary">The base salary.</param>
		public static void LoadSummarySocialsOrganizs(this ObservableCollection<BulletinDetailLine> bulletinDetailLinesList, List<VariableViewModel> varialeList, double baseSalary)
		{
			var items = varialeList.Where(a => a.SettingSocialOrganizationEmployee != null && a.SalaryShare > 0);
			if (items == null && !items.Any())
				return;

			foreach (var item in items)
			{
				// A null or zero wage share leaves Base at 0, so only rated bodies show the salary
				// as their base.
				var rate = item.SettingSocialOrganizationEmployee?.SettingSocialOrganization?.WageShare ?? 0;

				var bulletineSocialOrganizs = new BulletinDetailLine
				{
					Code = "SO" + item.SettingSocialOrganizationEmployee.Id.ToString().Substring(0, 4).ToUpper(),
					Base = rate > 0 ? baseSalary : 0,
					Rate = rate,
					Designation = item.Designation,
					Deduction = item.SalaryShare,
					EmployeeAmount = item.SalaryShare
				};
				bulletinDetailLinesList.Add(bulletineSocialOrganizs);
			}
		}

		/// <summary>
		/// Loads the summary add hours.
		/// </summary>
		/// <param name="bulletinDetailLinesList">The bulletin detail lines list.</param>
		/// <param name="varialeList">The varaile list.</param>
		public static void LoadSummaryAddHours(this ObservableCollection<BulletinDetailLine> bulletinDetailLinesList, List<VariableViewModel> varialeList)
		{
			var items = varialeList.Where(a => a.AdditionalHours != null && a.AdditionalHours.Number > 0);
			if (items == null && !items.Any())
				return;
			
			// Overtime lines come out in ascending order of their surcharge rate.
			foreach (var item in items.OrderBy(a => a.AdditionalHours.Type.Rate))
			{
				bulletinDetailLinesList.Add(
					new BulletinDetailLine
					{
						Code = $"HSUP{item.AdditionalHours?.Type?.Rate}",
						Rate = item.AdditionalHours.Number,
						Base = item.HourAmout * (1 + item.AdditionalHours.Type.Rate.Percent()),
						Designation = item.AdditionalHours?.Type?.Designation,
						Earning = item.SalaryShare
					});
			}
		}

		/// <summary>
		/// Loads the summary amo cnss.
		/// </summary>
		/// <param name="bulletinDetailLinesList">The bulletin detail lines list.</param>
		/// <param name="cnss">The CNSS.</param>
		/// <param name="settingCnss">The setting CNSS.</param>
		/// <param name="contrat">The contrat.</param>
		public static void LoadSummaryAmoCnss(this ObservableCollection<BulletinDetailLine> bulletinDetailLinesList, BulletinCnss cnss, SettingCnss settingCnss, EmployeeContratTypeEnum? contrat)
		{
			if (cnss == null)
				return;

			// Apprentice, internship and Projapiter contracts get zero rates and amounts, yet both
			// lines are still added.
			var trainee = (contrat == EmployeeContratTypeEnum.TRAINEE || contrat == EmployeeContratTypeEnum.Projapiter);

			// AMO applies to the uncapped salary, and the employer share adds solidarity to the
			// employer rate.
			bulletinDetailLinesList.Add(
				 new BulletinDetailLine
				 {
					 Code = "AMO",
					 Designation = "A.M.O",
					 Base = trainee ? 0 : cnss.SalaryWithOutCeiling,
					 Rate = trainee ? 0 : settingCnss.AmoWage,
					 EmployeeRate = trainee ? 0 : settingCnss.AmoWage,
					 EmployeeAmount = trainee ? 0 : cnss.AmoWage,
					 EmployerRate = trainee ? 0 : settingCnss.AmoEmployer + settingCnss.AmoSolidarity,
					 EmployerAmount = trainee ? 0 : cnss.AmoEmployer + cnss.AmoSolidarity,
					 Deduction = trainee ? 0 : cnss.AmoWage
				 });
			bulletinDetailLinesList.Add(
				new BulletinDetailLine
				{
					Code = "CNSS",
					Designation = "C.N.S.S",
					Base = cnss.Ceiling,
					Rate = trainee ? 0 : settingCnss.JobLostSalaryTax + settingCnss.ShortTermSalaryBenefit + settingCnss.LongTermSalaryBenefit,
					EmployeeRate = trainee ? 0 : settingCnss.JobLostSalaryTax + settingCnss.ShortTermSalaryBenefit + settingCnss.LongTermSalaryBenefit,
					Deduction = trainee ? 0 : CalculationHelper.WageShare(cnss),
					EmployeeAmount = trainee ? 0 : CalculationHelper.WageShare(cnss),
					EmployerRate = trainee ? 0 : settingCnss.JobLostEmployerTax + settingCnss.ShortTermEmployeeBenefit + settingCnss.LongTermEmployeeBenefit,
					EmployerAmount = trainee ? 0 : CalculationHelper.EmployerContribution(cnss)
				});
		}
	}
}
