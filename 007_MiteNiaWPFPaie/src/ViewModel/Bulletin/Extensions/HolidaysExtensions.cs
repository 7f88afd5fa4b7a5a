using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;

using System;
using System.Collections.Generic;
using System.Linq;

namespace MiteNia.WPF.Paie.ViewModel.Bulletin.Extensions
{
	/// <summary>
	/// Class HolidaysExtensions.
	/// </summary>
	public static class HolidaysExtensions
	{
		/// <summary>
		/// The _ exceptional holidays tyes
		/// </summary>
		private static readonly HolidayRaisonEnum[] _ExceptionalHolidaysTyes = { HolidayRaisonEnum.Birth, HolidayRaisonEnum.Mariage, HolidayRaisonEnum.AbsenceAllowed };
		
		/// <summary>
		/// The _ salary included holidays types
		/// </summary>
		private static readonly HolidayRaisonEnum?[] _SalaryIncludedHolidaysTypes = { HolidayRaisonEnum.Leave, HolidayRaisonEnum.AbsenceAllowed, HolidayRaisonEnum.Mariage, HolidayRaisonEnum.Birth, HolidayRaisonEnum.Maternity, HolidayRaisonEnum.Malady};


		/// <summary>
		/// Gets the salary included.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <returns>IEnumerable&lt;EmployeeBulletinHolidayViewModel&gt;.</returns>
		public static IEnumerable<EmployeeBulletinHolidayViewModel> GetSalaryIncluded(this IEnumerable<EmployeeBulletinHolidayViewModel> list)
		{
			// Only the listed reasons count; any other reason, or a null one, is left out.
			return list.Where(a => _SalaryIncludedHolidaysTypes.Contains(a.Raison));
		}

		/// <summary>
		/// Gets the taken holidays.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <returns>IEnumerable&lt;EmployeeBulletinHolidayViewModel&gt;.</returns>
		public static IEnumerable<EmployeeBulletinHolidayViewModel> GetTakenHolidays(this IEnumerable<EmployeeBulletinHolidayViewModel> list)
		{
			// Maternity is left out of the taken holidays, while a null reason is kept.
			return list.Where(a => a.Raison != HolidayRaisonEnum.Maternity);
		}

		/// <summary>
		/// Calculates the holidays.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="settingBasis">The setting basis.</param>
		/// <param name="settingBasisHolidays">The setting basis holidays.</param>
		/// <returns>System.Double.</returns>
		public static double CalculateHolidays(this IEnumerable<EmployeeBulletinHolidayViewModel> list, SettingBasis settingBasis, IList<SettingBasisHolidays> settingBasisHolidays)
		{
			double reelHolidays = 0;

			foreach (var holiday in list)
			{
				// Half-day types count as 0.5 whatever their dates are.
				if (holiday.Type == HolidayTypeEnum.Morning || holiday.Type == HolidayTypeEnum.Afternoon)
				{
					reelHolidays += 0.5;
				}
				else
				{
					reelHolidays += HolidayHelper.CalculateReelHolidys(holiday.EmployeeBulletinHoliday, settingBasis, settingBasisHolidays);
				}
			}

			return reelHolidays;
		}

		/// <summary>
		/// Calculates the paid holidays.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="settingBasis">The setting basis.</param>
		/// <param name="settingBasisHolidays">The setting basis holidays.</param>
		/// <returns>System.Double.</returns>
		public static double CalculatePaidHolidays(this IEnumerable<EmployeeBulletinHolidayViewModel> list, SettingBasis settingBasis, IList<SettingBasisHolidays> settingBasisHolidays)
		{
			double reelHolidays = 0;

			foreach (var holiday in list)
			{
				// Only Holiday and Maternity reasons count toward paid holidays.
				if (holiday.Raison != HolidayRaisonEnum.Leave && holiday.Raison != HolidayRaisonEnum.Maternity)
				{
					continue;
				}

				reelHolidays += HolidayHelper.CalculateReelHolidys(holiday.EmployeeBulletinHoliday, settingBasis, settingBasisHolidays);
			}

			return reelHolidays;
		}

		/// <summary>
		/// Calculates the exceptional holidays.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="settingBasis">The setting basis.</param>
		/// <param name="settingBasisHolidays">The setting basis holidays.</param>
		/// <returns>System.Double.</returns>
		public static double CalculateExceptionalHolidays(this IEnumerable<EmployeeBulletinHolidayViewModel> list, SettingBasis settingBasis, IList<SettingBasisHolidays> settingBasisHolidays)
		{
			double reelHolidays = 0;

			foreach (var holiday in list)
			{
				// A null reason maps to the enum default, which is counted only if that default is
				// one of the three listed reasons.
				if (!_ExceptionalHolidaysTyes.Contains(holiday.Raison.GetValueOrDefault()))
				{
					continue;
				}

				reelHolidays += HolidayHelper.CalculateReelHolidys(holiday.EmployeeBulletinHoliday, settingBasis, settingBasisHolidays);
			}

			return reelHolidays;
		}
	}
}
