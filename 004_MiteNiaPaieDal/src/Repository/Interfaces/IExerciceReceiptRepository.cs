/*
 * Adds to the generic IRepository a query listing ExerciceReceiptDao records by an exercice id
 * that must be passed but may be null.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IExerciceReceiptRepository : IRepository<ExerciceReceiptDao>
    {
        Task<List<ExerciceReceiptDao>> GetAllByExerciceAsync(Guid? exerciceId);
    }
}
