/*
 * Adds to the generic IRepository a query listing ExerciceSavingDao records by an exercice id that
 * defaults to null.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IExerciceSavingRepository : IRepository<ExerciceSavingDao>
    {
        Task<List<ExerciceSavingDao>> GetAllByExerciceAsync(Guid? exerciceId = null);
    }
}
