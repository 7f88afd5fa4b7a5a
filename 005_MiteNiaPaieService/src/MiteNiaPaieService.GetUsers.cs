/*
 * Reads every user through the data layer, maps the records with SmartAssembler.ToUsersList and
 * returns them in a ServiceMessage; a failure is logged and returned with IsOperationSuccess false
 * and the exception text.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Log;

using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Interface;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
        /// <summary>
        /// Lists users by passing null as the only filter to the data layer.
        /// </summary>
        public async Task<ServiceMessage<User>> GetUsersAsync()
        {
            var message = new ServiceMessage<User>();

            try
            {
                Initialize();
                // The flag is set before the awaited call; if that call or the mapping throws, the
                // catch sets it back to false and List stays unset.
                message.IsOperationSuccess = true;
                message.List = SmartAssembler.ToUsersList(await _miteNiaPaieDalService.Instance.GetUsersAsync(null));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }
    }
}
