/*
 * Provides the EmployeeHoliday read, save and delete operations of the payroll service. Each
 * method wraps one call to the data-access service reached through _miteNiaPaieDalService.Instance
 * and returns a ServiceMessage reply. SmartAssembler converts between service models and data
 * objects in both directions. Each method calls Initialize, marks the reply successful, then does
 * its data call. Any exception, including one from Initialize, is logged under PAIE_SERVICE and
 * becomes a failed reply carrying only the exception text, so the caller gets a reply instead of
 * the exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {
        #region EmployeeHoliday
        /// <summary>
        /// Get all EmployeeHoliday accordibg Optional arguments
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeHoliday>> GetEmployeeHolidaysAsync(Guid? exerciceId = null, Guid? employeeId = null, int? raisonId = null)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeHoliday>();
            // Initialize runs inside the try, so a failure there is reported exactly like a failed
            // data call.
            try
            {
                // Initialize
                Initialize();
                // Success is set before the work runs, and only the catch below sets it back to
                // false. An empty list from the data layer still counts as success.
                message.IsOperationSuccess = true;
                // Set the List of EmployeeHoliday
                message.List = SmartAssembler.ToEmployeeHolidaysList(await _miteNiaPaieDalService.Instance.GetEmployeeHolidaysAsync(exerciceId, employeeId, raisonId));
            }
            catch (Exception ex)
            {
                // The full exception goes to the log, but the reply gets only ex.Message. If the
                // data call threw, List is never assigned here.
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Save the employeeHoliday.
        /// </summary>
        /// <param name="employeeHoliday">The employee.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeHoliday>> SaveEmployeeHolidayAsync(EmployeeHoliday employeeHoliday)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeHoliday>();
            try
            {
                // Initialize
                Initialize();
                message.IsOperationSuccess = true;
                // Guid.Empty marks a record that has not been stored yet. A holiday with a default
                // Id goes to create, and the Id returned by the data layer is copied onto it. Any
                // other Id is sent as an update. A null employeeHoliday throws here and ends as a
                // failed reply.
                if (employeeHoliday.Id == Guid.Empty)
                {
                    // Create the EmployeHoliday
                    employeeHoliday.Id = (await _miteNiaPaieDalService.Instance.CreateEmployeeHolidayAsync(SmartAssembler.ToEmployeeHolidayDao(employeeHoliday))).Id;
                }
                else
                {
                    // The update's outcome is not read. The reply below echoes the object as the
                    // caller sent it, not a reloaded copy.
                    await _miteNiaPaieDalService.Instance.UpdateEmployeeHolidayAsync(SmartAssembler.ToEmployeeHolidayDao(employeeHoliday));
                }
                // Fill the return list from the model list
                message.List = new List<EmployeeHoliday>() { employeeHoliday };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Delete the EmployeeHoliday with the given id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeHoliday>> DeleteEmployeeHolidayAsync(Guid id)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeHoliday>();
            try
            {
                // Initialize
                Initialize();
                // Delete never assigns message.List, so the reply carries only the success flag or
                // the error text.
                message.IsOperationSuccess = true;
                // Delete the EmployeeHoliday
                await _miteNiaPaieDalService.Instance.DeleteEmployeeHolidayAsync(id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        #endregion
    }
}
