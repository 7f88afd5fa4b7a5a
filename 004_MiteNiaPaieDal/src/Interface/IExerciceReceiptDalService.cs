/*
 * Declares the asynchronous data-access contract for ExerciceReceiptDao records. It offers a read
 * by optional exercice, create, update, delete by Guid, and two BulkInsert overloads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IExerciceReceiptDalService
    {
        Task<List<ExerciceReceiptDao>> GetExerciceReceiptsAsync(Guid? exerciceId = null);

        Task<ExerciceReceiptDao> CreateExerciceReceiptAsync(ExerciceReceiptDao exerciceReceiptDao);

        Task<ExerciceReceiptDao> UpdateExerciceReceiptAsync(ExerciceReceiptDao exerciceReceiptDao);

        Task<bool> DeleteExerciceReceiptAsync(Guid id);

        Task BulkInsert(IEnumerable<ExerciceReceiptDao> list);

        /// <summary>
        /// C# overload resolution picks between the two BulkInsert methods by the sequence's
        /// element type: ExerciceReceiptDao goes to the one above, EmployeeHolidayDao to this one.
        /// </summary>
        Task BulkInsert(IEnumerable<EmployeeHolidayDao> list);
    }
}
