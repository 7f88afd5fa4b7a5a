/*
 * Works out the days a pay slip covers and the prorated base salary that seeds taxable gross pay.
 * It needs the options and calculation basis already on the model and fills profile and holiday
 * defaults. Worked days are recounted for simulations, for the current period or when no day count
 * is set. The fixed salary is then scaled by days paid over days per month.
 */
using System;
using System.Threading.Tasks;
using MiteNia.Common.workflow;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;

using MiteNia.WPF.Paie.ViewModel.Bulletin.Extensions;
using static MiteNia.WPF.Paie.Helper.CnssExtensions;

namespace MiteNia.WPF.Paie.ViewModel.Activities
{
    class ButtetinBaseActivity : IActivity<EmployeeBulletinViewModel>
    {
        public Task<bool> ExecuteAsync(EmployeeBulletinViewModel model)
        {
            // Both values are set by the init step, so this step must run after it.
            if (model.SettingsOptions == null || model.CalculationsBasis == null)
            {
                throw new NullReferenceException("Impossible de faire la simulation de salaire avant de renseigner les paramètres");
            }
            // Setting information
            model.Employee.SettingProfileId = model.Employee.SettingProfileId != Guid.Empty ? model.Employee.SettingProfileId : AppContext.Current.SettingProfile.Id;
            // A positive per-employee value overrides the value from the calculation basis.
            model.NumberOfHolidayPeerMounths = model.Employee.NumberOfHolidayPeerMounths > 0 ? model.Employee.NumberOfHolidayPeerMounths : model.CalculationsBasis.NumberOfHolidayPeerMounths;
            model.EmployeeBulletin.NumberOfHoursPerDay = model.CalculationsBasis.HoursPerDay;
            double numberOfDays;

            // Equivalent to IsSimulation || Period.IsCurrent || NumberOfDays == 0; closed past
            // periods otherwise keep their stored day count and FixSalary.
            if (!(!model.IsSimulation && !model.Period.IsCurrent) || model.NumberOfDays == 0)
            {
                // Calculate number of days
                if (model.Employee.IsTimetable && model.Employee.PaymentTypeId == PaymentTypeEnum.MONTHLY)
                    model.NumberOfHours = model.CalculationsBasis.DaysPerMonths * model.CalculationsBasis.HoursPerDay;

                if (!model.IsDaily && !model.Employee.IsTimetable)
                {
                    var holidays = model.UnkownHolidays > 0 ? model.UnkownHolidays :
                                   model.HolidayList.GetTakenHolidays().CalculateHolidays(model.CalculationsBasis, model.SettingBasisHolidays);
                    // For example, 26 basis days, 2 taken holidays, 1 absence and 1 worked holiday
                    // give 26 - 2 - 1 + 1 = 24. A positive UnkownHolidays replaces the computed
                    // holidays.
                    model.NumberOfDays = model.CalculationsBasis.DaysPerMonths - holidays;
                    model.NumberOfDays = model.NumberOfDays - model.UnknownAbsence;
                    model.NumberOfDays = model.NumberOfDays + model.WorkedHolidays;
                }

                model.FixSalary = model.Employee.BaseSalary;
            }

            // Holidays
            model.HolidaysNumber = model.HolidayList.GetSalaryIncluded().CalculateHolidays(model.CalculationsBasis, model.SettingBasisHolidays);
            // Salary-included holidays and UnkownHolidays count as paid days, so they are added
            // back here.
            numberOfDays = model.NumberOfDays + model.HolidaysNumber + model.UnkownHolidays;
            model.Cnss.NumberOfDays = numberOfDays;
            // For example, FixSalary 6000 with 13 paid days and 26 days per month gives 3000.
            // Simulations skip prorating and take the full base salary.
            model.BaseSalary = model.IsSimulation ? model.Employee.BaseSalary : Math.Round((model.FixSalary * numberOfDays) / model.CalculationsBasis.DaysPerMonths, 2);
            model.a_taxableGrossSalary = model.BaseSalary;

            return Task.FromResult(true);
        }
    }
}
