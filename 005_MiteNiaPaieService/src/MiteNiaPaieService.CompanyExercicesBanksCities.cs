/*
 * Exposes create, read, update and delete operations for cities, companies, company bank accounts,
 * exercices and their monthly periods. Each operation wraps a call on the data-access singleton in
 * a ServiceMessage that carries a success flag, an error text and a result list. Most public
 * methods share one shape: build the message, call Initialize, mark success, call the data layer
 * through SmartAssembler conversions, and on any exception log it and clear the flag instead of
 * throwing. Saving a new company cascades into a default setting profile, an optional current
 * exercice and its banks. Saving a new exercice cascades into monthly periods and seeded holidays,
 * whose movable dates come from the Hijri calendar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.Paie.Service.Interface;
using MiteNia.Common.Util;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
        #region - City -

        /// <summary>
        /// Save Or Update City
        /// </summary>
        /// <param name="city"></param>
        /// <returns></returns>
        public async Task<ServiceMessage<City>> SaveCityAsync(City city)
        {
            // The message is returned to the caller in every path. Errors are reported through
            // IsOperationSuccess and ErrorMessage rather than thrown, so callers must check the
            // flag.
            var message = new ServiceMessage<City>();
            try
            {
                // Initialize runs before the data layer is touched, as in the other methods.
                // Success is set before the work runs, and only the catch block turns it back to
                // false.
                Initialize();
                message.IsOperationSuccess = true;
                // An empty Guid marks a city that has never been stored, so it is created; any
                // other Id is treated as an existing row and updated. The DAO returned by the data
                // layer, not the input object, is converted back and returned as a one-item list.
                if (city.Id == Guid.Empty)
                    message.List = SmartAssembler.ToCitysList(new List<CityDao>() { await _miteNiaPaieDalService.Instance.CreateCityAsync(SmartAssembler.ToCityDao(city)) });
                else
                    message.List = SmartAssembler.ToCitysList(new List<CityDao>() { await _miteNiaPaieDalService.Instance.UpdateCityAsync(SmartAssembler.ToCityDao(city)) });
            }
            catch (Exception exception)
            {
                // Logging and the error text take the place of the exception. List is left
                // unassigned when the failure happened before the assignment.
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        /// <summary>
        /// Delete City
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<ServiceMessage<City>> DeleteCityAsync(Guid id)
        {
            var message = new ServiceMessage<City>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Nothing is placed in List on delete, so callers learn the outcome only from
                // IsOperationSuccess.
                await _miteNiaPaieDalService.Instance.DeleteCityAsync(id);
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;

        }
        #endregion

        #region - Company -

        /// <summary>
        /// The optional id goes straight to the data layer, which decides what a null id returns.
        /// The DAO list is then mapped to service objects by SmartAssembler.
        /// </summary>
        public async Task<ServiceMessage<Company>> GetCompanysAsync(Guid? id)
        {
            var message = new ServiceMessage<Company>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = SmartAssembler.ToCompaniesList(await _miteNiaPaieDalService.Instance.GetCompanysAsync(id));
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        /// <summary>
        /// Creates or updates a company and then saves its nested data in order. For a new company
        /// the created Id is needed first, because the setting profile, the exercice and each bank
        /// are stamped with it before their own saves.
        /// </summary>
        public async Task<ServiceMessage<Company>> SaveCompanyAsync(Company company)
        {
            var message = new ServiceMessage<Company>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                if (company.Id == Guid.Empty)
                {
                    // Only the Id of the created row is copied back into the input object; no
                    // other value returned by the data layer is read.
                    company.Id = (await _miteNiaPaieDalService.Instance.CreateCompanyAsync(SmartAssembler.ToCompanyDao(company))).Id;
                    // Each new company gets one setting profile dated today and marked default,
                    // with "Default" as both designation and description.
                    await SaveSettingProfileAsync(
                        new SettingProfile
                        {
                            CompanyId = company.Id,
                            Date = DateTime.Today,
                            IsDefault = true,
                            Designation = "Default",
                            Description = "Default"
                        }, true);
                    // The exercice is optional. When present, it is forced to be current, linked
                    // to the new company, and saved through SaveCompanyExerciceAsync, which seeds
                    // its periods and holidays. It is saved only on creation; the update branch
                    // does not touch it.
                    if (company.Exercice != null)
                    {
                        company.Exercice.IsCurrent = true;
                        company.Exercice.CompanyId = company.Id;
                        await this.SaveCompanyExerciceAsync(company.Exercice);
                    }
                       
                }
                else
                    await _miteNiaPaieDalService.Instance.UpdateCompanyAsync(SmartAssembler.ToCompanyDao(company));
                // Save CompanyBanks
                if (!Utility.IsNullOrEmpty(company.CompanyBanks))
                {
                    // Banks are saved on both create and update, and each one is created or
                    // updated according to its own Id. The nested save methods catch and log their
                    // own exceptions, and the messages they return are not inspected here.
                    foreach (var item in company.CompanyBanks)
                    {
                        // Stamping CompanyId here keeps banks sent with a new company attached to
                        // the Id just created.
                        item.CompanyId = company.Id;
                        await this.SaveCompanyBankAsync(item);
                    }
                }
                // The caller gets back the input company with its new Id and stamped children, not
                // a fresh read from the store.
                message.List = new List<Company> { company };
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;

        }


        public async Task<ServiceMessage<Company>> DeleteCompanyAsync(Guid id)
        {
            var message = new ServiceMessage<Company>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaPaieDalService.Instance.DeleteCompanyAsync(id);
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;

        }
        #endregion

        #region - CompanyBank -

        /// <summary>
        /// Returns the banks of one company, converted from DAOs by SmartAssembler.
        /// </summary>
        public async Task<ServiceMessage<CompanyBank>> GetCompanyBanksAsync(Guid companyId)
        {
            var message = new ServiceMessage<CompanyBank>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = SmartAssembler.ToCompanyBanksList(await _miteNiaPaieDalService.Instance.GetCompanyBanksAsync(companyId));
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<CompanyBank>> SaveCompanyBankAsync(CompanyBank companyBank)
        {
            var message = new ServiceMessage<CompanyBank>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // default(Guid) is the same empty value tested by the other save methods. A bank
                // without an Id is inserted and gets the generated Id written back; any other bank
                // is updated.
                if (companyBank.Id == default(Guid))
                    companyBank.Id = (await _miteNiaPaieDalService.Instance.CreateCompanyBankAsync(SmartAssembler.ToCompanyBankDao(companyBank))).Id;
                else
                    await _miteNiaPaieDalService.Instance.UpdateCompanyBankAsync(SmartAssembler.ToCompanyBankDao(companyBank));
                message.List = new List<CompanyBank> { companyBank };
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;

        }


        public async Task<ServiceMessage<CompanyBank>> DeleteCompanyBankAsync(Guid id)
        {
            var message = new ServiceMessage<CompanyBank>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaPaieDalService.Instance.DeleteCompanyBankAsync(id);
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;

        }
        #endregion

        #region - CompanyExercice -
        /// <summary>
        /// current is passed through unchanged, so the data layer decides how null filters.
        /// GetDefaultHolidaysListAsync passes true to fetch the current exercice.
        /// </summary>
        public async Task<ServiceMessage<CompanyExercice>> GetCompanyExercicesAsync(Guid? companyId, bool? current = null)
        {
            var message = new ServiceMessage<CompanyExercice>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = SmartAssembler.ToCompanyExercicesList(await _miteNiaPaieDalService.Instance.GetCompanyExercicesAsync(companyId, current));
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        /// <summary>
        /// Creates or updates an exercice. Only creation seeds dependent rows, so changing
        /// CurrentPeriod or StartDate through an update leaves the existing periods and holidays as
        /// they were.
        /// </summary>
        public async Task<ServiceMessage<CompanyExercice>> SaveCompanyExerciceAsync(CompanyExercice companyExercice)
        {
            var message = new ServiceMessage<CompanyExercice>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                if (companyExercice.Id == default(Guid))
                {
                    companyExercice.Id = (await _miteNiaPaieDalService.Instance.CreateCompanyExerciceAsync(SmartAssembler.ToCompanyExerciceDao(companyExercice))).Id;
                    // Seeding runs only when the data layer returned a non-empty Id, since the
                    // periods and holidays are keyed on that Id.
                    if (companyExercice.Id != default(Guid))
                    {
                        // Create one exercice period per month (All names no month).
                        foreach (MonthsEnum month in Enum.GetValues(typeof(MonthsEnum)).Cast<MonthsEnum>().Where(m => m != MonthsEnum.All))
                        {
                            // A period is created for every MonthsEnum value except All, one
                            // awaited save at a time. A period is flagged current when its month
                            // equals the exercice's CurrentPeriod.
                            await this.SaveCompanyExercicePeriodAsync(new CompanyExercicePeriod()
                            {
                                ExerciceId = companyExercice.Id,
                                Months = month,
                                IsCurrent = month == companyExercice.CurrentPeriod
                            });
                        }
                        // Save Default Holidays
                        var defaultHolidays = GetDefaultHolidaysList(companyExercice);
                        // The seeded holidays are saved one by one, in start-date order.
                        foreach (var settingBasisHolidays in defaultHolidays)
                        {
                            await this.SaveSettingBasisHolidaysAsync(settingBasisHolidays);
                        }
                    }
                }
                else
                    await _miteNiaPaieDalService.Instance.UpdateCompanyExerciceAsync(SmartAssembler.ToCompanyExerciceDao(companyExercice));
                // As with companies, the input object carrying its new Id is returned.
                message.List = new List<CompanyExercice> { companyExercice };
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }



        public async Task<ServiceMessage<CompanyExercice>> DeleteCompanyExerciceAsync(Guid id)
        {
            var message = new ServiceMessage<CompanyExercice>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaPaieDalService.Instance.DeleteCompanyExerciceAsync(id);
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        /// <summary>
        /// Builds the default holiday list for the company's current exercice without saving
        /// anything.
        /// </summary>
        public async Task<ServiceMessage<SettingBasisHolidays>> GetDefaultHolidaysListAsync(Guid companyId)
        {

            var message = new ServiceMessage<SettingBasisHolidays>();
            // This lookup runs outside the try block. GetCompanyExercicesAsync catches its own
            // errors, and a missing message or list is absorbed by the null-conditional chain
            // below.
            var exercice = (await GetCompanyExercicesAsync(companyId, true))?.List;
            try
            {
                this.Initialize();
                message.IsOperationSuccess = true;
                // When no current exercice is found, a new exercice starting today with an empty
                // Id is used instead. Dates are then computed from today's year, and every
                // returned holiday has an empty ExerciceId.
                message.List = GetDefaultHolidaysList(exercice?.FirstOrDefault() ?? new CompanyExercice() { StartDate = DateTime.Today }).ToList();
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        /// <summary>
        /// Fixed holidays take the Gregorian year of the exercice's StartDate, while Hijri holidays
        /// are the next occurrence on or after StartDate. For example, with StartDate 1 September
        /// 2024, "Premier janvier" falls on 1 January 2024 and "Marche verte" on 6 November 2024.
        /// StartDate must have a value; .Value throws InvalidOperationException otherwise, which
        /// both callers here catch.
        /// </summary>
        private IEnumerable<SettingBasisHolidays> GetDefaultHolidaysList(CompanyExercice exercice)
        {

            // Each entry carries the exercice Id, and one-day holidays use the same start and end
            // date. The Mawlid, Fitr and Adha entries span two consecutive Hijri days. Sorting by
            // StartDate puts the Gregorian and Hijri dates in calendar order.
            return new List<SettingBasisHolidays>
                {
                    new SettingBasisHolidays{StartDate=new DateTime(exercice.StartDate.Value.Year,1,1),EndDate = new DateTime(exercice.StartDate.Value.Year,1,1) , Label = "Premier janvier",ExerciceId = exercice.Id },
                    new SettingBasisHolidays{StartDate=new DateTime(exercice.StartDate.Value.Year,1,11),EndDate = new DateTime(exercice.StartDate.Value.Year,1,11) , Label = "Manifeste de l'indépendance",ExerciceId = exercice.Id },
                    new SettingBasisHolidays{StartDate=new DateTime(exercice.StartDate.Value.Year,5,1),EndDate = new DateTime(exercice.StartDate.Value.Year,5,1) , Label = "Fête du Travail",ExerciceId = exercice.Id  },
                    new SettingBasisHolidays{StartDate=new DateTime(exercice.StartDate.Value.Year,7,30),EndDate = new DateTime(exercice.StartDate.Value.Year,7,30) , Label = "Fête du Trône",ExerciceId = exercice.Id  },
                    new SettingBasisHolidays{StartDate=new DateTime(exercice.StartDate.Value.Year,8,14),EndDate = new DateTime(exercice.StartDate.Value.Year,8,14) , Label = "Journée de Oued Ed-Dahab",ExerciceId = exercice.Id  },
                    new SettingBasisHolidays{StartDate=new DateTime(exercice.StartDate.Value.Year,8,20),EndDate = new DateTime(exercice.StartDate.Value.Year,8,20) , Label = "La révolution du Roi et du peuple",ExerciceId = exercice.Id  },
                    new SettingBasisHolidays{StartDate=new DateTime(exercice.StartDate.Value.Year,8,21),EndDate = new DateTime(exercice.StartDate.Value.Year,8,21) , Label = "Fête de la jeunesse",ExerciceId = exercice.Id  },
                    new SettingBasisHolidays{StartDate=new DateTime(exercice.StartDate.Value.Year,11,6),EndDate = new DateTime(exercice.StartDate.Value.Year,11,6) , Label = "Marche verte",ExerciceId = exercice.Id  },
                    new SettingBasisHolidays{StartDate=new DateTime(exercice.StartDate.Value.Year,11,18),EndDate = new DateTime(exercice.StartDate.Value.Year,11,18) , Label = "Fête de l'indépendance",ExerciceId = exercice.Id  },
                    new SettingBasisHolidays{StartDate=GetHijriDate(exercice.StartDate.Value,1,1),EndDate = GetHijriDate(exercice.StartDate.Value,1,1) , Label = "Premier Moharram",ExerciceId = exercice.Id  },
                    new SettingBasisHolidays{StartDate=GetHijriDate(exercice.StartDate.Value,3,12),EndDate = GetHijriDate(exercice.StartDate.Value,3,13),Label = "Aid al Mawlid Annabawi",ExerciceId = exercice.Id },
                    new SettingBasisHolidays{StartDate=GetHijriDate(exercice.StartDate.Value,10,1),EndDate = GetHijriDate(exercice.StartDate.Value,10,2),Label = "Aid Al Fitr",ExerciceId = exercice.Id  },
                    new SettingBasisHolidays{StartDate=GetHijriDate(exercice.StartDate.Value,12,10),EndDate = GetHijriDate(exercice.StartDate.Value,12,11),Label = "Aid Adha",ExerciceId = exercice.Id  }
                }.OrderBy(a => a.StartDate);
        }

        /// <summary>
        /// Gets date from Hijri calendar
        /// </summary>
        /// <param name="start">Exercice start date</param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        /// <returns></returns>
        private DateTime GetHijriDate(DateTime start, int month, int day)
        {
            // HijriCalendar computes dates arithmetically, following its HijriAdjustment setting,
            // which is left at its default here.
            var hc = new System.Globalization.HijriCalendar();
            // The Hijri year is taken from the start date, so month and day are first tried in the
            // Hijri year that contains the start.
            var year = hc.GetYear(start);
            var hijriDate = hc.ToDateTime(year, month, day, 0, 0, 0, 0);
            // If that date lies before the start, the same month and day of the following Hijri
            // year is used, so the result is never earlier than start; a date equal to start is
            // kept. The start's time of day counts: a holiday on the start day is at midnight, so
            // it lies before a start with a later time and moves a year on.
            return hijriDate < start ? hc.ToDateTime(year+1, month, day, 0, 0, 0, 0) : hijriDate;
        }

        #endregion

        #region - CompanyExercicePeriod -
        /// <summary>
        /// As with exercices, exerciceId and current go unchanged to the data layer, which applies
        /// the filtering.
        /// </summary>
        public async Task<ServiceMessage<CompanyExercicePeriod>> GetCompanyExercicePeriodsAsync(Guid? exerciceId, bool? current = null)
        {
            var message = new ServiceMessage<CompanyExercicePeriod>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = SmartAssembler.ToCompanyExercicePeriodsList(await _miteNiaPaieDalService.Instance.GetCompanyExercicePeriodsAsync(exerciceId, current));
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        /// <summary>
        /// Called once per month when an exercice is created. The empty Id decides between create
        /// and update, and on create the generated Id is written back to the input period.
        /// </summary>
        public async Task<ServiceMessage<CompanyExercicePeriod>> SaveCompanyExercicePeriodAsync(CompanyExercicePeriod companyExercicePeriod)
        {
            var message = new ServiceMessage<CompanyExercicePeriod>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                if (companyExercicePeriod.Id == Guid.Empty)
                    companyExercicePeriod.Id = (await _miteNiaPaieDalService.Instance.CreateCompanyExercicePeriodAsync(SmartAssembler.ToCompanyExercicePeriodDao(companyExercicePeriod))).Id;
                else
                    await _miteNiaPaieDalService.Instance.UpdateCompanyExercicePeriodAsync(SmartAssembler.ToCompanyExercicePeriodDao(companyExercicePeriod));
                // The input period, with its Id filled in on creation, is returned as a one-item
                // list.
                message.List = new List<CompanyExercicePeriod> { companyExercicePeriod };
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        #endregion
    }
}
