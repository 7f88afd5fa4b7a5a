/*
 * Declares the asynchronous data-access contract for ExerciceSavingDao records. It offers a read
 * by exercice, single-record create, update and delete by Guid, and a BulkInsert for sequences.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IExerciceSavingDalService
    {
        /// <summary>
        /// exerciceId has no default and must be passed, even as null.
        /// </summary>
        Task<List<ExerciceSavingDao>> GetExerciceSavingsAsync(Guid? exerciceId);

        Task<ExerciceSavingDao> CreateExerciceSavingAsync(ExerciceSavingDao exerciceSavingDao);

        Task<ExerciceSavingDao> UpdateExerciceSavingAsync(ExerciceSavingDao exerciceSavingDao);

        Task<bool> DeleteExerciceSavingAsync(Guid id);

        Task BulkInsert(IEnumerable<ExerciceSavingDao> list);
    }
}
