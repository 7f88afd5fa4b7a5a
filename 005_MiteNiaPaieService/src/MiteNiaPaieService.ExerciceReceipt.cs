/*
 * Reads, saves, bulk-saves and deletes exercise receipts, with every method wrapping a single DAL
 * interaction in the same envelope. Initialize runs first and IsOperationSuccess is set true up
 * front. Any exception is logged, flips the flag to false and copies its message into
 * ErrorMessage, so callers must check the flag instead of catching. Reads map DAL results to
 * service objects through SmartAssembler, and saves map the other way before choosing create or
 * update.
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
        /// <summary>
        /// exerciceId defaults to null and is handed to the DAL unchanged, so any filtering on it
        /// happens there.
        /// </summary>
        public async Task<ServiceMessage<ExerciceReceipt>> GetExerciceReceiptsAsync(Guid? exerciceId = null)
        {
            var message = new ServiceMessage<ExerciceReceipt>();
            try
            {
                Initialize();
                // Setting the flag before the call means only an exception caught below can turn
                // it false.
                message.IsOperationSuccess = true;
                message.List = SmartAssembler.ToExerciceReceiptsList(await _miteNiaPaieDalService.Instance.GetExerciceReceiptsAsync(exerciceId));

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<ExerciceReceipt>> SaveExerciceReceiptAsync(ExerciceReceipt exerciceReceipt)
        {
            var message = new ServiceMessage<ExerciceReceipt>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // An empty Id marks a new record: the id returned by create is written back into
                // the caller's object, so the instance placed in List carries it; any other Id is
                // sent as an update.
                if (exerciceReceipt.Id == Guid.Empty)
                    exerciceReceipt.Id = (await _miteNiaPaieDalService.Instance
                        .CreateExerciceReceiptAsync(SmartAssembler.ToExerciceReceiptDao(exerciceReceipt))).Id;
                else
                    await _miteNiaPaieDalService.Instance.UpdateExerciceReceiptAsync(SmartAssembler.ToExerciceReceiptDao(exerciceReceipt));
                message.List = new List<ExerciceReceipt>() { exerciceReceipt };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<ExerciceReceipt>> SaveExerciceReceiptListAsync(List<ExerciceReceipt> exerciceReceiptList)
        {
            var message = new ServiceMessage<ExerciceReceipt>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Items are saved one by one in list order; if one throws, earlier items stay
                // saved with their Ids set on the caller's objects and later ones are skipped. A
                // null list also throws here and is reported as failure; List is never filled.
                foreach (var exerciceReceipt in exerciceReceiptList)
                {
                    if (exerciceReceipt.Id == Guid.Empty)
                        exerciceReceipt.Id = (await _miteNiaPaieDalService.Instance
                            .CreateExerciceReceiptAsync(SmartAssembler.ToExerciceReceiptDao(exerciceReceipt))).Id;
                    else
                        await _miteNiaPaieDalService.Instance.UpdateExerciceReceiptAsync(SmartAssembler.ToExerciceReceiptDao(exerciceReceipt));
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

        public async Task<ServiceMessage<ExerciceReceipt>> DeleteExerciceReceiptAsync(Guid id)
        {
            var message = new ServiceMessage<ExerciceReceipt>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                await _miteNiaPaieDalService.Instance.DeleteExerciceReceiptAsync(id);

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
