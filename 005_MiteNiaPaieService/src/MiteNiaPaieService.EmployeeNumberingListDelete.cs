/*
 * Manages employee records: saving a list of employees, deleting one, and reading one employee's
 * navigation data. An employee saved with no number gets the next free per-company number from a
 * stored counter, with each candidate checked against existing employees. An employee that arrives
 * with a number is matched by that number to choose between update and create. Public methods
 * follow the shared pattern of Initialize and a success flag, and on exception they log the error
 * and clear the flag.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {
        /// <summary>
        /// Numbers are the prefix followed by the counter padded to four digits. A counter at 41
        /// first tries EMP-0042, then EMP-0043 if that is taken, and so on; counters above 9999
        /// simply print more digits. The counter is stored only after a free number is found: it is
        /// created if it has no Id and updated otherwise.
        /// </summary>
        private async Task<string> GetReference(Guid companyId)
        {
            string reference = "EMP-";

            var counters = await _miteNiaPaieDalService.Instance.GetCountersAsync(ItemsEnumDao.Employee, null, companyId);
            // When the company has no counter yet, a new one starting at 0 is used, so the first
            // number tried is EMP-0001.
            var counter = counters.FirstOrDefault() ?? new CounterDao()
            {
                CompanyId = companyId,
                TypeId = ItemsEnumDao.Employee,
                Current = 0
            };

            bool exists = true;
            string number = string.Empty;
            while (exists == true)
            {
                number = reference + ((++counter.Current)).ToString("0000");
                var emloyees = await _miteNiaPaieDalService.Instance.GetEmployeesAsync(number, companyId);
                // A null result from the lookup counts as "not taken"; the search also finds numbers
                // that only contain this one, so only an equal number (in any letter case, as the
                // database compares) counts.
                exists = emloyees?.Any(e => string.Equals(e.Number, number, StringComparison.OrdinalIgnoreCase)) == true;
            }

            reference = number;
            if (counter.Id == Guid.Empty)
            {
                await _miteNiaPaieDalService.Instance.CreateCounterAsync(counter);
            }
            else
            {
                await _miteNiaPaieDalService.Instance.UpdateCounterAsync(counter);
            }

            return reference;
        }

        /// <summary>
        /// Employees are handled one at a time in list order. An exception stops the loop, and the
        /// remaining employees are not processed.
        /// </summary>
        public async Task<ServiceMessage<Employee>> SaveEmployeeListAsync(List<Employee> employeeList, Guid? exerciceId = null)
        {
            ServiceMessage<Employee> message = new ServiceMessage<Employee>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                foreach (var employee in employeeList)
                {
                    EmployeeDao old = null;
                    // With no number, a fresh number is generated and the employee's own Id
                    // decides between create and update. With a number, the Id is replaced by that
                    // of the stored employee whose number matches ignoring case, or by Guid.Empty
                    // if none does, so an unknown number is created as new.
                    if (string.IsNullOrEmpty(employee.Number))
                    {
                        employee.Number = await GetReference(employee.CompanyId);
                    }
                    else
                    {
                        old = (await _miteNiaPaieDalService.Instance.GetEmployeesAsync(employee.Number, employee.CompanyId)).FirstOrDefault(e => string.Equals(e.Number, employee.Number, StringComparison.OrdinalIgnoreCase));
                        employee.Id = old?.Id ?? Guid.Empty;
                    }

                    if (employee.Id == Guid.Empty)
                    {
                        employee.Etag = Guid.NewGuid();
                        employee.Id = (await _miteNiaPaieDalService.Instance.CreateEmployeeAsync(SmartAssembler.ToEmployeeDao(employee))).Id;
                        // The imported holiday balance is recorded as last year's balance only for
                        // newly created employees, only when it is positive, and only when an
                        // exercise is given.
                        if (employee.ImportHolidaysBalance > 0 && exerciceId.HasValue)
                        {
                            EmployeeExerciceHoliday employeeExerciceHoliday = new Data.EmployeeExerciceHoliday()
                            {
                                EmployeeId = employee.Id,
                                LastYearHave = employee.ImportHolidaysBalance,
                                ExerciceId = exerciceId.GetValueOrDefault()
                            };
                            await _miteNiaPaieDalService.Instance.CreateEmployeeExerciceHolidayAsync(SmartAssembler.ToEmployeeExerciceHolidayDao(employeeExerciceHoliday));
                        }
                    }
                    else
                    {
                        // Updates also receive a fresh Etag before being written.
                        employee.Etag = Guid.NewGuid();
                        await _miteNiaPaieDalService.Instance.UpdateEmployeeAsync(SmartAssembler.ToEmployeeDao(employee));
                    }

                    old = null;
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

        public async Task<ServiceMessage<Employee>> DeleteEmployeeAsync(Guid id)
        {
            ServiceMessage<Employee> message = new ServiceMessage<Employee>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaPaieDalService.Instance.DeleteEmployeeAsync(id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<Navigation>> GetEmployeeNavigation(Guid employeeId)
        {
            ServiceMessage<Navigation> message = new ServiceMessage<Navigation>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The single navigation result is wrapped in a one-item list.
                message.List = new List<Navigation>() { SmartAssembler.ToNavigation(await _miteNiaPaieDalService.Instance.GetEmployeeNavigation(employeeId)) };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }


    }
}
