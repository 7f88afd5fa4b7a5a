/*
 * Provides the EmployeeRegime read, save and delete operations of the payroll service through
 * ServiceMessage replies. Reading takes no filter and maps the whole result of the data layer's
 * regime query into the reply. Each method calls Initialize first, then makes a single call on
 * _miteNiaPaieDalService.Instance, with SmartAssembler doing the conversion to and from data
 * objects. Exceptions are logged under PAIE_SERVICE and returned as a failed reply with the
 * exception message.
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
        #region EmployeeRegime
        /// <summary>
        /// Get all EmployeeRegime accordibg Optional arguments
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeRegime>> GetEmployeeRegimesAsync()
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeRegime>();
            // Any exception from Initialize is caught below like a data error.
            try
            {
                // Initialize
                Initialize();
                // The reply starts as a success and is marked failed only when something throws,
                // so an empty regime list is still a success.
                message.IsOperationSuccess = true;
                // Set the List of EmployeeRegime
                message.List = SmartAssembler.ToEmployeeRegimesList(await _miteNiaPaieDalService.Instance.GetEmployeeRegimesAsync());
            }
            catch (Exception ex)
            {
                // The caller sees just the message text, not the exception type or stack, which go
                // to the log.
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Save the employeeRegime.
        /// </summary>
        /// <param name="employeeRegime">The EmployeeRegime.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeRegime>> SaveEmployeeRegimeAsync(EmployeeRegime employeeRegime)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeRegime>();
            try
            {
                // Initialize
                Initialize();
                message.IsOperationSuccess = true;
                // An empty Id means create. The generated Id is written back onto employeeRegime,
                // so the returned item can be saved again later as an update. A non-empty Id means
                // update. A null argument fails here and is caught.
                if (employeeRegime.Id == Guid.Empty)
                {
                    // Create the EmployeeRegime
                    employeeRegime.Id = (await _miteNiaPaieDalService.Instance.CreateEmployeeRegimeAsync(SmartAssembler.ToEmployeeRegimeDao(employeeRegime))).Id;
                }
                else
                {
                    // The update's outcome is not checked, and the model is returned unchanged.
                    await _miteNiaPaieDalService.Instance.UpdateEmployeeRegimeAsync(SmartAssembler.ToEmployeeRegimeDao(employeeRegime));
                }
                // Fill the return list from the model list
                message.List = new List<EmployeeRegime>() { employeeRegime };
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
        /// Delete the EmployeeRegime with the given id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeRegime>> DeleteEmployeeRegimeAsync(Guid id)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeRegime>();
            try
            {
                // Initialize
                Initialize();
                // The reply's List is not assigned on delete, so only the flag and error text
                // carry the result.
                message.IsOperationSuccess = true;
                // Delete the EmployeeRegime
                await _miteNiaPaieDalService.Instance.DeleteEmployeeRegimeAsync(id);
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
