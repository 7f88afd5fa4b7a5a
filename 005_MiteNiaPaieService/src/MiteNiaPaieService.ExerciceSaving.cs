/*
 * Provides the same read, save, bulk-save and delete envelope for exercise savings: each call runs
 * Initialize, marks success optimistically, delegates to the DAL service and on any exception logs
 * it and returns a failed ServiceMessage carrying the exception text. SmartAssembler converts
 * between service objects and DAL objects in both directions, and Guid.Empty on Id decides between
 * creating and updating.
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
        public async Task<ServiceMessage<ExerciceSaving>> GetExerciceSavingsAsync(Guid? exerciceId)
        {
            var message = new ServiceMessage<ExerciceSaving>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Unlike the receipt read, exerciceId has no default and must be passed, though
                // null is allowed and forwarded as is.
                message.List = SmartAssembler.ToExerciceSavingsList(await _miteNiaPaieDalService.Instance.GetExerciceSavingsAsync(exerciceId));

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<ExerciceSaving>> SaveExerciceSavingAsync(ExerciceSaving exerciceSaving)
        {
            var message = new ServiceMessage<ExerciceSaving>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // For a new record (Id equal to Guid.Empty) the generated id is copied from the
                // create result onto exerciceSaving before it is returned in List; a null argument
                // fails here and comes back as an error message.
                if (exerciceSaving.Id == Guid.Empty)
                    exerciceSaving.Id = (await _miteNiaPaieDalService.Instance
                        .CreateExerciceSavingAsync(SmartAssembler.ToExerciceSavingDao(exerciceSaving))).Id;
                else
                    await _miteNiaPaieDalService.Instance.UpdateExerciceSavingAsync(SmartAssembler.ToExerciceSavingDao(exerciceSaving));
                message.List = new List<ExerciceSaving>() { exerciceSaving };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<ExerciceSaving>> SaveExerciceSavingListAsync(List<ExerciceSaving> exerciceSavingList)
        {
            var message = new ServiceMessage<ExerciceSaving>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // A failure part way through leaves earlier items persisted and later items
                // unsaved, with no rollback in this method; the returned message holds no List
                // either way.
                foreach (var exerciceSaving in exerciceSavingList)
                {
                    if (exerciceSaving.Id == Guid.Empty)
                        exerciceSaving.Id = (await _miteNiaPaieDalService.Instance
                            .CreateExerciceSavingAsync(SmartAssembler.ToExerciceSavingDao(exerciceSaving))).Id;
                    else
                        await _miteNiaPaieDalService.Instance.UpdateExerciceSavingAsync(SmartAssembler.ToExerciceSavingDao(exerciceSaving));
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

        public async Task<ServiceMessage<ExerciceSaving>> DeleteExerciceSavingAsync(Guid id)
        {
            var message = new ServiceMessage<ExerciceSaving>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // No existence check is made here, so what happens for an unknown id depends on
                // the DAL delete.
                await _miteNiaPaieDalService.Instance.DeleteExerciceSavingAsync(id);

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
