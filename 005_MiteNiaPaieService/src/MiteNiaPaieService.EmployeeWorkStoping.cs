/*
 * Provides the EmployeeWorkStoping query and save operations of the payroll service, returned in
 * ServiceMessage replies. Querying requires a company id, while the employee, bulletin and
 * situation filters are optional and are all passed unchanged to the data layer. Each method calls
 * Initialize, then one call on _miteNiaPaieDalService.Instance, converting through SmartAssembler.
 * Exceptions are logged under PAIE_SERVICE and returned as a failed reply holding the exception
 * message.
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
        #region EmployeeWorkStoping
        /// <summary>
        /// Get all EmployeeWorkStoping accordibg Optional arguments
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="bulletinId">The bulletin identifier.</param>
        /// <param name="situationId">The situation identifier.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeWorkStoping>> GetEmployeeWorkStopingsAsync(Guid companyId, Guid? employeeId = null, Guid? bulletinId = null, int? situationId = null)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeWorkStoping>();
            // A failure in Initialize is caught and reported like any other error.
            try
            {
                // Initialize
                Initialize();
                // Success is assumed here and is reversed only by the catch. No matches from the
                // query still means success.
                message.IsOperationSuccess = true;
                // Set the List of EmployeeWorkStoping
                message.List = SmartAssembler.ToEmployeeWorkStopingsList(await _miteNiaPaieDalService.Instance.GetEmployeeWorkStopingsAsync(companyId, employeeId, bulletinId, situationId));
            }
            catch (Exception ex)
            {
                // The log keeps the whole exception, and the reply holds only its message.
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Save the employeeWorkStoping.
        /// </summary>
        /// <param name="employeeWorkStoping">The EmployeeWorkStoping.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeWorkStoping>> SaveEmployeeWorkStopingAsync(EmployeeWorkStoping employeeWorkStoping)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeWorkStoping>();
            try
            {
                // Initialize
                Initialize();
                message.IsOperationSuccess = true;
                // An Id of Guid.Empty leads to create, and the generated Id is assigned back onto
                // the item. Otherwise the record is updated under its current Id. A null argument
                // throws here and is caught.
                if (employeeWorkStoping.Id == Guid.Empty)
                {
                    // Create the EmployeeWorkStoping
                    employeeWorkStoping.Id = (await _miteNiaPaieDalService.Instance.CreateEmployeeWorkStopingAsync(SmartAssembler.ToEmployeeWorkStopingDao(employeeWorkStoping))).Id;
                }
                else
                {
                    // The update's outcome is ignored, and the item is echoed back as the caller
                    // sent it.
                    await _miteNiaPaieDalService.Instance.UpdateEmployeeWorkStopingAsync(SmartAssembler.ToEmployeeWorkStopingDao(employeeWorkStoping));
                }
                // Fill the return list from the model list
                message.List = new List<EmployeeWorkStoping>() { employeeWorkStoping };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            // On failure the reply still returns normally, with IsOperationSuccess false and no
            // list set by this method.
            return message;
        }
        #endregion
    }
}
