/*
 * Lists, saves and deletes banks on MiteNiaPaieService, wrapping each call on
 * _miteNiaPaieDalService.Instance in a ServiceMessage. IsOperationSuccess is set to true up front
 * and reset, with the exception's Message, if anything throws. Unlike the saves in the sibling
 * files, SaveBankAsync builds its reply from the BankDao the data layer returns, converted back
 * through SmartAssembler.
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
        /// Gets the banks.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<Bank>> GetBanksAsync()
        {
            ServiceMessage<Bank> message ;
            message = new ServiceMessage<Bank>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                    // ToBanksList converts the bank list in one step; a failure in either the read
                    // or the conversion ends in the catch.
                    message.List = SmartAssembler.ToBanksList(await _miteNiaPaieDalService.Instance.GetBanksAsync());
                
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
        /// Saves the bank.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<Bank>> SaveBankAsync(Bank bank)
        {
            ServiceMessage<Bank> message ;
            message = new ServiceMessage<Bank>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                
					 // Guid.Empty selects creation and any other Id an update; a null bank throws
					 // here and comes back as a failed message.
					 if (bank.Id == Guid.Empty)
                    {
                        // The created BankDao is wrapped in a one-element list so the same
                        // ToBanksList converter can build the reply. The caller's bank object is
                        // not given the new Id; only the returned list carries it.
                        message.List = SmartAssembler.ToBanksList(new List<Dal.Dao.BankDao>() { await _miteNiaPaieDalService.Instance.CreateBankAsync(SmartAssembler.ToBankDao(bank))});
                    }
                    else
                    {
                        // The update path also replies with the DAO returned by UpdateBankAsync,
                        // so the message reflects what the data layer gave back rather than the
                        // object passed in.
                        message.List = SmartAssembler.ToBanksList(new List<Dal.Dao.BankDao>() { await _miteNiaPaieDalService.Instance.UpdateBankAsync(SmartAssembler.ToBankDao(bank))});
                        
                    }
                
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
        /// Deletes the bank.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<Bank>> DeleteBankAsync(Guid id)
        {
            ServiceMessage<Bank> message ;
            message = new ServiceMessage<Bank>();
                
                
            try
            {

                    Initialize();
                            
                    message.IsOperationSuccess = true;
                
						// No List is set after deleting; the outcome is read from
						// IsOperationSuccess and ErrorMessage.
						await _miteNiaPaieDalService.Instance.DeleteBankAsync(id);
                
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
