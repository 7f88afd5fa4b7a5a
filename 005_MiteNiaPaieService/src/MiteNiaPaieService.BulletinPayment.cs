/*
 * Reads, saves and deletes BulletinPayment records on MiteNiaPaieService, each returning a
 * ServiceMessage instead of throwing. IsOperationSuccess is set to true before the data call and
 * reset to false in the catch. The catch also logs the exception under PAIE_SERVICE and keeps its
 * Message. Saving picks create or update by whether the Id is Guid.Empty.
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
        /// Gets the bulletin payments.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<BulletinPayment>> GetBulletinPaymentsAsync(Guid? periodId,Guid? methodId,int? paymentTypeId,int? order)
        {
            ServiceMessage<BulletinPayment> message ;
            message = new ServiceMessage<BulletinPayment>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                    // All four filters, including order, pass unchanged to
                    // GetBulletinPaymentsAsync, which decides what a null filter means.
                    // ToBulletinPaymentsList then converts the DAO list.
                    message.List = SmartAssembler.ToBulletinPaymentsList(await _miteNiaPaieDalService.Instance.GetBulletinPaymentsAsync(periodId,methodId,paymentTypeId,order));
                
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
        /// Saves the bulletin payment.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<BulletinPayment>> SaveBulletinPaymentAsync(BulletinPayment bulletinPayment)
        {
            ServiceMessage<BulletinPayment> message ;
            message = new ServiceMessage<BulletinPayment>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                
				 // Guid.Empty means not yet stored, so the payment is created; any other Id is
				 // sent to update. Passing null throws here and ends as a failed message.
				 if (bulletinPayment.Id == Guid.Empty)
                    {
                        // The generated Id is written back onto the caller's object, so repeating
                        // the save with that same instance updates rather than inserting again.
                        bulletinPayment.Id = (await _miteNiaPaieDalService.Instance.CreateBulletinPaymentAsync(SmartAssembler.ToBulletinPaymentDao(bulletinPayment))).Id;
                    }
                    else
                    {
                        await _miteNiaPaieDalService.Instance.UpdateBulletinPaymentAsync(SmartAssembler.ToBulletinPaymentDao(bulletinPayment));
                        
                    }
                    // The returned list wraps the instance that was passed in; apart from the Id
                    // on creation, nothing from the data layer is copied into it.
                    message.List = new List<BulletinPayment>() { bulletinPayment};
                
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
        /// Deletes the bulletin payment.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<BulletinPayment>> DeleteBulletinPaymentAsync(Guid id)
        {
            ServiceMessage<BulletinPayment> message ;
            message = new ServiceMessage<BulletinPayment>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                
						// The message carries no List after a delete; callers check
						// IsOperationSuccess and ErrorMessage.
						await _miteNiaPaieDalService.Instance.DeleteBulletinPaymentAsync(id);
                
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
