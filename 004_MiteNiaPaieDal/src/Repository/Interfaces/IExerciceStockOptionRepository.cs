/*
 * Adds to the generic IRepository a query listing ExerciceStockOptionDao records by an exercice id
 * that defaults to null.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IExerciceStockOptionRepository : IRepository<ExerciceStockOptionDao>
    {
        Task<List<ExerciceStockOptionDao>> GetAllByExerciceAsync(Guid? exerciceId = null);
    }
}
