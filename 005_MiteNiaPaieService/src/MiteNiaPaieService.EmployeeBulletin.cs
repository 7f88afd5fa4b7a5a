/*
 * Reads payslips and income-tax statements through the data-access service, and builds payslips
 * for a period either manually or from imported per-employee figures. Each public method calls
 * Initialize and sets the success flag. On any exception it logs the error and returns the message
 * with the flag cleared and the exception text, so callers check the flag rather than catching.
 * Reads convert the data-layer results with SmartAssembler. When details is set, they make further
 * calls per row to fill the allowance and social-body lists. The import path saves each payslip
 * first and only then saves its child rows under the new id.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {
        /// <summary>
        /// Every filter is optional and is passed to the data layer by name; the payment type is
        /// first mapped to its DAO enum. With details set, two extra service calls run for each
        /// payslip, one after another, so the cost grows with the number of rows returned.
        /// </summary>
        public async Task<ServiceMessage<EmployeeBulletin>> GetEmployeeBulletinsAsync(Guid? bulletinId = null, Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null, PaymentTypeEnum? type = null, int? order = null, bool? validation = null, bool details = false, Guid? tagId = null)
        {
            ServiceMessage<EmployeeBulletin> message = new ServiceMessage<EmployeeBulletin>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Stays null when no type is given and is then passed on as null.
                PaymentTypeEnumDao? d_type = null;
                if (type.HasValue)
                {
                    d_type = Utility.EnumToEnum<PaymentTypeEnum, PaymentTypeEnumDao>(type.Value);
                }

                message.List = SmartAssembler.ToEmployeeBulletinsList(await _miteNiaPaieDalService.Instance.GetEmployeeBulletinsAsync(bulletinId: bulletinId, exerciceId: exerciceId, periodId: periodId, employeeId: employeeId, type: d_type, order: order, validation: validation, tagId: tagId));
                if (details)
                {
                    foreach (var item in message.List)
                    {
                        // Looked up by the payslip's own id; only the List of each returned
                        // message is copied onto the item.
                        var in_message = await GetSettingIndemnityBonusEmployeesAsync(item.Id);
                        item.IndemnityBonusList = in_message.List;

                        var sn_message = await GetSettingSocialOrganizationEmployeesAsync(item.Id);
                        item.SocialOrganizationsList = sn_message.List;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;

        }

        /// <summary>
        /// Arguments go to the data layer positionally, so their order must match its parameters.
        /// With details set, allowances and social bodies are fetched per employee with the same
        /// exercise and period filters as the main query.
        /// </summary>
        public async Task<ServiceMessage<EmployeeBulletin>> GetAnnualEmployeeBulletinAsync(Guid? employeeId, int? contractId = null, Guid? departementId = null, int? months = null, Guid? exerciceId = null, Guid? periodId = null, bool details = false, Guid? tagId = null)
        {
            ServiceMessage<EmployeeBulletin> message = new ServiceMessage<EmployeeBulletin>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = SmartAssembler.ToEmployeeBulletinsList(await _miteNiaPaieDalService.Instance.GetAnnualEmployeeBulletinAsync(employeeId, contractId, departementId, months, exerciceId, periodId, tagId));


                if (details)
                {
                    foreach (var item in message.List)
                    {
                        // Keyed by EmployeeId plus the exercise and period filters, unlike
                        // GetEmployeeBulletinsAsync, which keys its details by payslip id.
                        var in_list = await _miteNiaPaieDalService.Instance.GetAnnualIndemnitiesAsync(exerciceId, periodId, item.EmployeeId);
                        item.IndemnityBonusList = SmartAssembler.ToSettingIndemnityBonusEmployeesList(in_list);

                        var sn_list = await _miteNiaPaieDalService.Instance.GetAnnualSocialsAsync(exerciceId, periodId, item.EmployeeId);
                        item.SocialOrganizationsList = SmartAssembler.ToSettingSocialOrganizationEmployeesList(sn_list);

                    }
                }


            }
            catch (Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Lists income-tax statements. With details set, exempt allowances and social bodies are
        /// loaded for the whole exercise, because the period is passed as null.
        /// </summary>
        public async Task<ServiceMessage<IncomeTaxState>> GetIncomeTaxStateAsync(Guid? employeeId, int? contractId, Guid? exerciceId, Guid? periodId, bool details = false)
        {
            ServiceMessage<IncomeTaxState> message = new ServiceMessage<IncomeTaxState>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = SmartAssembler.ToIcomeTaxStateList(await _miteNiaPaieDalService.Instance.GetIncomeTaxStateAsync(employeeId, contractId, exerciceId, periodId));
                if (details)
                {
                    foreach (var item in message.List)
                    {
                        // Exempt allowances are queried by employee and exercise only.
                        var in_list = await _miteNiaPaieDalService.Instance.GetIndmnityBonusExempts(item.EmployeeId, exerciceId);
                        item.ExemptIndemnityBonusList = SmartAssembler.ToExemptsList(in_list);
                        var sn_list = await _miteNiaPaieDalService.Instance.GetAnnualSocialsAsync(exerciceId, null, item.EmployeeId);
                        item.SocialOrganizationsList = SmartAssembler.ToSettingSocialOrganizationEmployeesList(sn_list);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;

        }

        /// <summary>
        /// Manual mode goes to CreateBulletinListAsync and every other mode goes to the import
        /// path. No list is set on the message here, so callers learn only success or the error
        /// text.
        /// </summary>
        public async Task<ServiceMessage<EmployeeBulletin>> CreateEmployeeBulletinListAsync(BulletinCreation bulletinCreation)
        {
            ServiceMessage<EmployeeBulletin> message = new ServiceMessage<EmployeeBulletin>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                if (bulletinCreation.BulletinModeCreation == BulletinModeCreationEnum.Manual)
                {
                    await CreateBulletinListAsync(bulletinCreation);
                }
                else
                {
                    await CreateWithImportAsync(bulletinCreation);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Builds one payslip per imported employee row and saves it together with its allowances
        /// and additional hours. There is no try block here, so any exception, including one raised
        /// for a failed child save, reaches CreateEmployeeBulletinListAsync and stops processing of
        /// the remaining rows.
        /// </summary>
        private async Task CreateWithImportAsync(BulletinCreation bulletinCreation)
        {
            // Loaded once and reused for every employee; the types are matched below by a Rate of
            // 25, 50 or 100.
            var additionalHoursTypes = await _miteNiaPaieDalService.Instance.GetAdditionalHoursTypesAsync();

            foreach (var c_employee in bulletinCreation.CreationEmployees)
            {
                // The keyword search can return several employees, so only the one whose number
                // equals the imported number, ignoring case, is taken. Rows with no such employee
                // are skipped without any error.
                var employee = (await _miteNiaPaieDalService.Instance.GetEmployeesAsync(keyWords: c_employee.EmployeeNumber, companyId: bulletinCreation.CompanyId)).FirstOrDefault(e => string.Equals(e.Number, c_employee.EmployeeNumber, StringComparison.OrdinalIgnoreCase));
                if (employee == null)
                {
                    continue;
                }

                // Period, dates, payment type and order come from the shared creation request, and
                // a missing Order becomes 0. A fresh Etag is set, and both child lists start empty
                // so the adds below need no null checks.
                EmployeeBulletin employeeBulletin = new EmployeeBulletin()
                {
                    EmployeeId = employee.Id,
                    StartDate = bulletinCreation.StartDate,
                    EndDate = bulletinCreation.EndDate,
                    PeriodId = bulletinCreation.PeriodId,
                    PaymentType = bulletinCreation.PaymentType,
                    Order = bulletinCreation.Order ?? 0,
                    NumberOfDays = c_employee.NumberOfDays,
                    UnkownHolidays = c_employee.UnknownHolidays,
                    UnknownAbsence = c_employee.UnknownAbsences,
                    WorkedHolidays = c_employee.WorkedHolidays,
                    Etag = Guid.NewGuid(),
                    IndemnityBonusList = new List<SettingIndemnityBonusEmployee>(),
                    AdditionalHoursList = new List<AdditionalHours>()
                };
                if (c_employee.Indemnites != null && c_employee.Indemnites.Any())
                {
                    foreach (var indemnity in c_employee.Indemnites)
                    {
                        // Only strictly positive amounts become allowance rows; zero or negative
                        // values are dropped.
                        if (indemnity.Value > 0)
                        {
                            employeeBulletin.IndemnityBonusList.Add(new SettingIndemnityBonusEmployee()
                            {
                                IndemnityBonusId = indemnity.Key,
                                Value = indemnity.Value
                            });
                        }
                    }
                }
                // Each rate gets its own row, dated a day apart: 25 on StartDate, 50 on StartDate
                // plus one day, 100 on StartDate plus two days. For example, with StartDate on the
                // 1st and entries of 4, 0 and 2 hours, two rows are made, dated the 1st and the
                // 3rd.
                if (c_employee.AdditionalHours25 > 0)
                {
                    var additionalHours25Type = additionalHoursTypes.FirstOrDefault(a => a.Rate == 25);
                    employeeBulletin.AdditionalHoursList.Add(new Data.AdditionalHours()
                    {
                        TypeId = additionalHours25Type.Id,
                        Date = bulletinCreation.StartDate,
                        Number = c_employee.AdditionalHours25
                    });
                }
                if (c_employee.AdditionalHours50 > 0)
                {
                    var additionalHours25Type = additionalHoursTypes.FirstOrDefault(a => a.Rate == 50);
                    employeeBulletin.AdditionalHoursList.Add(new Data.AdditionalHours()
                    {
                        TypeId = additionalHours25Type.Id,
                        Date = bulletinCreation.StartDate.AddDays(1),
                        Number = c_employee.AdditionalHours50
                    });
                }
                if (c_employee.AdditionalHours100 > 0)
                {
                    var additionalHours25Type = additionalHoursTypes.FirstOrDefault(a => a.Rate == 100);
                    employeeBulletin.AdditionalHoursList.Add(new Data.AdditionalHours()
                    {
                        TypeId = additionalHours25Type.Id,
                        Date = bulletinCreation.StartDate.AddDays(2),
                        Number = c_employee.AdditionalHours100
                    });
                }

                // The payslip must be created first, because its returned Id becomes the
                // BulletinId written onto every child row below.
                employeeBulletin.Id = (await _miteNiaPaieDalService.Instance.CreateEmployeeBulletinAsync(SmartAssembler.ToEmployeeBulletinDao(employeeBulletin))).Id;
                if (employeeBulletin != null && employeeBulletin.Id != Guid.Empty)
                {
                    if (!Utility.IsNullOrEmpty(employeeBulletin.IndemnityBonusList))
                    {
                        employeeBulletin?.IndemnityBonusList?.ForEach(a => a.BulletinId = employeeBulletin.Id);
                        var childResult = await SaveSettingIndemnityBonusEmployeeListAsync(employeeBulletin.IndemnityBonusList);
                        // A failed child save becomes an exception, so the import stops at this
                        // employee.
                        if (!childResult.IsOperationSuccess) throw new Exception(childResult.ErrorMessage);
                    }
                    if (!Utility.IsNullOrEmpty(employeeBulletin.AdditionalHoursList))
                    {
                        employeeBulletin?.AdditionalHoursList?.ForEach(a => a.BulletinId = employeeBulletin.Id);
                        var childResult = await SaveAdditionalHoursListAsync(employeeBulletin.AdditionalHoursList);
                        if (!childResult.IsOperationSuccess) throw new Exception(childResult.ErrorMessage);
                    }
                }
            }
        }

    }
}
