/*
 * Lists, saves and deletes BulletinCnss records on MiteNiaPaieService. Each method runs
 * Initialize() and its data call inside a try, and marks the ServiceMessage successful before the
 * work. If anything throws, the catch logs the exception and flips the message to failure with the
 * exception's Message. Saves write the Id generated on creation back onto the caller's object and
 * return that same instance.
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
        /// Gets the bulletin cnsss.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<BulletinCnss>> GetBulletinCnsssAsync(Guid? periodId,Guid? exerciceId=null)
        {
            ServiceMessage<BulletinCnss> message ;
            message = new ServiceMessage<BulletinCnss>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                    // periodId and exerciceId go straight to the data layer. Because exerciceId
                    // defaults to null, a caller may pass only periodId, and a null is still
                    // forwarded for exerciceId.
                    message.List = SmartAssembler.ToBulletinCnsssList(await _miteNiaPaieDalService.Instance.GetBulletinCnsssAsync(periodId,exerciceId));
                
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
        /// Saves the bulletin cnss.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<BulletinCnss>> SaveBulletinCnssAsync(BulletinCnss bulletinCnss)
        {
            ServiceMessage<BulletinCnss> message ;
            message = new ServiceMessage<BulletinCnss>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                
					 // An Id of Guid.Empty means the bulletin was never stored, so it is created;
					 // otherwise the existing row is updated. A null bulletinCnss throws here and
					 // is reported as a failure.
					 if (bulletinCnss.Id == Guid.Empty)
                    {
                        // Assigning the created DAO's Id back makes the caller's object carry its
                        // stored key. A second save of that same instance then goes to update
                        // instead of creating another row.
                        bulletinCnss.Id = (await _miteNiaPaieDalService.Instance.CreateBulletinCnssAsync(SmartAssembler.ToBulletinCnssDao(bulletinCnss))).Id;
                    }
                    else
                    {
                        await _miteNiaPaieDalService.Instance.UpdateBulletinCnssAsync(SmartAssembler.ToBulletinCnssDao(bulletinCnss));
                        
                    }
                    // The reply holds the caller's instance, not a re-read of the stored row.
                    message.List = new List<BulletinCnss>() { bulletinCnss};
                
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
        /// Deletes the bulletin cnss.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<BulletinCnss>> DeleteBulletinCnssAsync(Guid id)
        {
            ServiceMessage<BulletinCnss> message ;
            message = new ServiceMessage<BulletinCnss>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                
						// No List is set after deleting; success or failure is read from
						// IsOperationSuccess and ErrorMessage alone.
						await _miteNiaPaieDalService.Instance.DeleteBulletinCnssAsync(id);
                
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
