/*
 * Lists, saves and deletes additional-hours types on MiteNiaPaieService, in the same pattern as
 * the other partial files. Initialize() runs inside a try block, and IsOperationSuccess is set to
 * true up front. SmartAssembler converts between service objects and DAO objects. Any exception is
 * logged and turned into a failed message. The read takes no filter and returns whatever the data
 * layer gives back.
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
        /// Gets the additional hours types.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<AdditionalHoursType>> GetAdditionalHoursTypesAsync()
        {
            ServiceMessage<AdditionalHoursType> message ;
            message = new ServiceMessage<AdditionalHoursType>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                    // No parameters are passed, so the result is everything
                    // GetAdditionalHoursTypesAsync returns, converted into the service-level list.
                    message.List = SmartAssembler.ToAdditionalHoursTypesList(await _miteNiaPaieDalService.Instance.GetAdditionalHoursTypesAsync());
                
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
        /// Saves the additional hours type.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<AdditionalHoursType>> SaveAdditionalHoursTypeAsync(AdditionalHoursType additionalHoursType)
        {
            ServiceMessage<AdditionalHoursType> message ;
            message = new ServiceMessage<AdditionalHoursType>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                
					 // Guid.Empty means the type has not been stored yet, so it is created; any
					 // other Id goes to an update. A null argument throws here and ends as a
					 // failed message.
					 if (additionalHoursType.Id == Guid.Empty)
                    {
                        // The new Id from the created DAO is copied onto the caller's object, so
                        // the instance placed in the reply carries its stored key.
                        additionalHoursType.Id = (await _miteNiaPaieDalService.Instance.CreateAdditionalHoursTypeAsync(SmartAssembler.ToAdditionalHoursTypeDao(additionalHoursType))).Id;
                    }
                    else
                    {
                        await _miteNiaPaieDalService.Instance.UpdateAdditionalHoursTypeAsync(SmartAssembler.ToAdditionalHoursTypeDao(additionalHoursType));
                        
                    }
                    // The reply wraps the caller's own instance; apart from the Id on creation,
                    // nothing from the data layer is copied back.
                    message.List = new List<AdditionalHoursType>() { additionalHoursType};
                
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
        /// Deletes the additional hours type.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<AdditionalHoursType>> DeleteAdditionalHoursTypeAsync(Guid id)
        {
            ServiceMessage<AdditionalHoursType> message ;
            message = new ServiceMessage<AdditionalHoursType>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                
						// Only the id is passed, and the message carries no List, so callers check
						// IsOperationSuccess and ErrorMessage.
						await _miteNiaPaieDalService.Instance.DeleteAdditionalHoursTypeAsync(id);
                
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
