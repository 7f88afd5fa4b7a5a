/*
 * Offers create, read, update and delete operations for additional-hours records on
 * MiteNiaPaieService, with each method wrapping calls on _miteNiaPaieDalService.Instance in a
 * ServiceMessage. Every method calls Initialize() first inside its try block and sets
 * IsOperationSuccess to true. SmartAssembler converts between service objects and DAO objects. Any
 * exception is logged and returned as a failure message rather than rethrown. The saves choose
 * between create and update by whether the Id is Guid.Empty.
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
        /// Gets the additional hourss.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<AdditionalHours>> GetAdditionalHourssAsync(Guid? bulletinId,Guid? exerciceId,Guid? employeeId)
        {
            ServiceMessage<AdditionalHours> message ;
            message = new ServiceMessage<AdditionalHours>();
                
                
            // Initialize() sits inside the try, so a failure there is also logged and returned as
            // a failed message instead of escaping to the caller.
            try
            {

                    Initialize();
                            
                    // Success is set before the work: any exception below lands in the catch,
                    // which resets it to false. It therefore stays true only when every awaited
                    // call completed.
                    message.IsOperationSuccess = true;
                    // The three filters go to the data layer unchanged, and SmartAssembler
                    // converts the result into the service-level list.
                    message.List = SmartAssembler.ToAdditionalHourssList(await _miteNiaPaieDalService.Instance.GetAdditionalHourssAsync(bulletinId,exerciceId,employeeId));
                
            }
            catch (Exception ex)
            {
                    // The exception is logged under PAIE_SERVICE, and only its Message is kept for
                    // the caller.
                    Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                    message.IsOperationSuccess = false;
                    message.ErrorMessage = ex.Message;
            }
            
            return message;
                
        }

        /// <summary>
        /// Saves the additional hours.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<AdditionalHours>> SaveAdditionalHoursAsync(AdditionalHours additionalHours)
        {
            ServiceMessage<AdditionalHours> message ;
            message = new ServiceMessage<AdditionalHours>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                
					 // An Id of Guid.Empty marks a record that has never been stored, so it is
					 // created; any other Id is updated. A null additionalHours throws here and
					 // comes back as a failed message.
					 if (additionalHours.Id == Guid.Empty)
                    {
                        // The Id generated on creation is written back onto the caller's object,
                        // so after a successful save that same instance holds its new key.
                        additionalHours.Id = (await _miteNiaPaieDalService.Instance.CreateAdditionalHoursAsync(SmartAssembler.ToAdditionalHoursDao(additionalHours))).Id;
                    }
                    else
                    {
                        await _miteNiaPaieDalService.Instance.UpdateAdditionalHoursAsync(SmartAssembler.ToAdditionalHoursDao(additionalHours));
                        
                    }
                    // The reply holds the caller's own instance, not an object re-read after the
                    // save.
                    message.List = new List<AdditionalHours>() { additionalHours};
                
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
        /// Saves the additional hours list.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<AdditionalHours>> SaveAdditionalHoursListAsync(List<AdditionalHours> additionalHoursList)
        {
            ServiceMessage<AdditionalHours> message ;
            message = new ServiceMessage<AdditionalHours>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                // Items are saved one by one in list order, and each chooses create or update on
                // its own. If one throws, the loop stops: earlier items stay stored with their new
                // Ids set, later ones are untouched, and the message reports failure. An empty
                // list succeeds and returns that empty list.
                foreach (AdditionalHours additionalHours in additionalHoursList)
                {
					 if (additionalHours.Id == Guid.Empty)
                    {
                        additionalHours.Id = (await _miteNiaPaieDalService.Instance.CreateAdditionalHoursAsync(SmartAssembler.ToAdditionalHoursDao(additionalHours))).Id;
                    }
                    else
                    {
                        await _miteNiaPaieDalService.Instance.UpdateAdditionalHoursAsync(SmartAssembler.ToAdditionalHoursDao(additionalHours));
                        
                    }
                }
                // The same list object the caller passed in is returned, now carrying any newly
                // assigned Ids.
                message.List = additionalHoursList;
                
            }
            catch (Exception ex)
            {
                    // On failure the message List is left unset.
                    Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                    message.IsOperationSuccess = false;
                    message.ErrorMessage = ex.Message;
            }
            
            return message;
                
        }

        /// <summary>
        /// Deletes the additional hours.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<AdditionalHours>> DeleteAdditionalHoursAsync(Guid id)
        {
            ServiceMessage<AdditionalHours> message ;
            message = new ServiceMessage<AdditionalHours>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                
						await _miteNiaPaieDalService.Instance.DeleteAdditionalHoursAsync(id);
                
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
        /// Deletes the additional hours list.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<AdditionalHours>> DeleteAdditionalHoursListAsync(List<Guid> idss)
        {
            ServiceMessage<AdditionalHours> message ;
            message = new ServiceMessage<AdditionalHours>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                // Ids are deleted in order, and the first failure ends the loop, leaving deletions
                // already done in place. Neither delete sets a List, so callers read only
                // IsOperationSuccess and ErrorMessage.
                foreach (Guid id in idss)
						await _miteNiaPaieDalService.Instance.DeleteAdditionalHoursAsync(id);
                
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
