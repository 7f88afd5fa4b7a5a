/*
 * Manages function records per company through the DAL service: GetFunctionsAsync filters by a
 * nullable company id, and the save methods create or update according to whether Id is
 * Guid.Empty. Every method calls Initialize, sets success before the DAL call and, on any
 * exception, logs it and returns a failed ServiceMessage with the exception message instead of
 * throwing.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {
        public async Task<ServiceMessage<Function>> GetFunctionsAsync(Guid? companyId)
        {
            var message = new ServiceMessage<Function>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // companyId may be null and is forwarded untouched; results are converted with
                // SmartAssembler.ToFunctionsList.
                message.List = SmartAssembler.ToFunctionsList(await _miteNiaPaieDalService.Instance.GetFunctionsAsync(companyId));

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<Function>> SaveFunctionAsync(Function function)
        {
            var message = new ServiceMessage<Function>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Unlike the saves for the exercise entities, List is left unset, so a newly
                // created Id reaches the caller only through the Function object it passed in.
                if (function.Id == Guid.Empty)
                    function.Id = (await _miteNiaPaieDalService.Instance
                        .CreateFunctionAsync(SmartAssembler.ToFunctionDao(function))).Id;
                else
                    await _miteNiaPaieDalService.Instance.UpdateFunctionAsync(SmartAssembler.ToFunctionDao(function));

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<Function>> SaveFunctionListAsync(List<Function> functionList)
        {
            var message = new ServiceMessage<Function>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Functions are persisted sequentially; a thrown exception ends the loop, leaving
                // earlier functions saved and with Ids assigned while the rest stay unsaved.
                foreach (var function in functionList)
                {
                    if (function.Id == Guid.Empty)
                        function.Id = (await _miteNiaPaieDalService.Instance
                            .CreateFunctionAsync(SmartAssembler.ToFunctionDao(function))).Id;
                    else
                        await _miteNiaPaieDalService.Instance.UpdateFunctionAsync(SmartAssembler.ToFunctionDao(function));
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

        public async Task<ServiceMessage<Function>> DeleteFunctionAsync(Guid id)
        {
            var message = new ServiceMessage<Function>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Success only means the DAL call returned without throwing.
                await _miteNiaPaieDalService.Instance.DeleteFunctionAsync(id);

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
