/*
 * Reads every City record returned by _miteNiaPaieDalService.Instance, converted by SmartAssembler
 * and wrapped in a ServiceMessage. As in the other partial files, Initialize() runs inside the
 * try, and any exception is logged and returned as a failed message with its Message text.
 */
using MiteNia.Paie.Service.Data;
using MiteNia.Common.Communication;
using System;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Common.Log;
using MiteNia.Paie.Dal;
using System.Threading.Tasks;
using System.Collections.Generic;
using MiteNia.Common.Pattern;


namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService 
    {
    
        /// <summary>
        /// Gets the citys.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<City>> GetCitysAsync()
        {
            ServiceMessage<City> message ;
            message = new ServiceMessage<City>();
                
                
            try
            {

                    Initialize();
                            
                    // Set to true first, so it stays true only if the read and conversion complete
                    // without throwing.
                    message.IsOperationSuccess = true;
                    message.List = SmartAssembler.ToCitysList(await _miteNiaPaieDalService.Instance.GetCitysAsync());
                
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
