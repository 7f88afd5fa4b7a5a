/*
 * Declares the asynchronous data-access contract for ExerciceStockOptionDao records. It offers a
 * read by exercice, single-record create, update and delete keyed by Guid, and a BulkInsert that
 * takes a whole sequence.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IExerciceStockOptionDalService
    {
        /// <summary>
        /// exerciceId has no default and must be passed, even as null.
        /// </summary>
        Task<List<ExerciceStockOptionDao>> GetExerciceStockOptionsAsync(Guid? exerciceId);

        Task<ExerciceStockOptionDao> CreateExerciceStockOptionAsync(ExerciceStockOptionDao exerciceStockOptionDao);

        Task<ExerciceStockOptionDao> UpdateExerciceStockOptionAsync(ExerciceStockOptionDao exerciceStockOptionDao);

        Task<bool> DeleteExerciceStockOptionAsync(Guid id);

        Task BulkInsert(IEnumerable<ExerciceStockOptionDao> list);
    }
}
