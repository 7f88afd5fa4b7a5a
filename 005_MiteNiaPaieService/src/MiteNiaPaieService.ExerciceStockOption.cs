/*
 * Handles exercise stock options with the same pattern used for the other exercise entities:
 * Initialize, optimistic success flag, one DAL call per record, and a catch that logs and turns
 * any exception into a failed ServiceMessage. Reads are filtered by an optional exercise id and
 * converted with SmartAssembler; single saves return the saved object, and bulk saves only report
 * success or failure.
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
        public async Task<ServiceMessage<ExerciceStockOption>> GetExerciceStockOptionsAsync(Guid? exerciceId)
        {
            var message = new ServiceMessage<ExerciceStockOption>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The DAL result passes through SmartAssembler.ToExerciceStockOptionsList before
                // reaching List, so callers get service-layer objects, not DAL ones.
                message.List = SmartAssembler.ToExerciceStockOptionsList(await _miteNiaPaieDalService.Instance.GetExerciceStockOptionsAsync(exerciceId));

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<ExerciceStockOption>> SaveExerciceStockOptionAsync(ExerciceStockOption exerciceStockOption)
        {
            var message = new ServiceMessage<ExerciceStockOption>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Guid.Empty selects create and the returned Id is stored back on
                // exerciceStockOption; a non-empty Id is treated as an existing row and updated.
                if (exerciceStockOption.Id == Guid.Empty)
                    exerciceStockOption.Id = (await _miteNiaPaieDalService.Instance
                        .CreateExerciceStockOptionAsync(SmartAssembler.ToExerciceStockOptionDao(exerciceStockOption))).Id;
                else
                    await _miteNiaPaieDalService.Instance.UpdateExerciceStockOptionAsync(SmartAssembler.ToExerciceStockOptionDao(exerciceStockOption));
                // The returned List holds the same instance the caller passed in, now with its Id
                // set when it was created.
                message.List = new List<ExerciceStockOption>() { exerciceStockOption };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<ExerciceStockOption>> SaveExerciceStockOptionListAsync(List<ExerciceStockOption> exerciceStockOptionList)
        {
            var message = new ServiceMessage<ExerciceStockOption>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Each item is converted and saved in turn; an exception stops the loop at that
                // item, so for a list of three where the second throws, the first is saved, the
                // third is not, and IsOperationSuccess is false.
                foreach (var exerciceStockOption in exerciceStockOptionList)
                {
                    if (exerciceStockOption.Id == Guid.Empty)
                        exerciceStockOption.Id = (await _miteNiaPaieDalService.Instance
                            .CreateExerciceStockOptionAsync(SmartAssembler.ToExerciceStockOptionDao(exerciceStockOption))).Id;
                    else
                        await _miteNiaPaieDalService.Instance.UpdateExerciceStockOptionAsync(SmartAssembler.ToExerciceStockOptionDao(exerciceStockOption));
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

        public async Task<ServiceMessage<ExerciceStockOption>> DeleteExerciceStockOptionAsync(Guid id)
        {
            var message = new ServiceMessage<ExerciceStockOption>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Only the id is sent; the message returned on success carries no List.
                await _miteNiaPaieDalService.Instance.DeleteExerciceStockOptionAsync(id);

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
