/*
 * Reads statistics through two stored procedures: per-exercice figures, and a list of typed, named
 * values for a period or an exercice.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository
{
  internal class StaticsRepository : Repository<StaticsDao>, IStaticsRepository
  {
    public readonly string StaticsStoredProcedure;
    public readonly string AllStaticsStoredProcedure;

    public StaticsRepository(string connectionString)
      : base(connectionString)
    {
      StaticsStoredProcedure = "ps_smp_statics";
      AllStaticsStoredProcedure = "ps_smp_all_stats";
    }

    public async Task<IEnumerable<StaticsDao>> GetAsync(Guid exerciceId, bool isValidated = true)
    {
      using (var db = Connection)
      {
        // Passes isValidated, true unless the caller says otherwise, along with the exercice id.
        var result = await db.QueryAsync<StaticsDao>(StaticsStoredProcedure, new { exerciceId, isValidated }, commandType: CommandType.StoredProcedure);
        // Dapper buffers results by default, so the rows are already read when the connection is
        // closed here and then disposed.
        db.Close();
        return result;
      }
    }

    public async Task<IEnumerable<AllStaticsItemDao>> GetAllStaticsAsync(Guid? periodId = null, Guid? exerciceId = null)
    {
      using (var db = Connection)
      {
        // Both ids are optional and passed as given.
        var result = await db.QueryAsync<AllStaticsItemDao>(AllStaticsStoredProcedure, new { exerciceId, periodId }, commandType: CommandType.StoredProcedure);
        db.Close();
        return result;
      }
    }
  }
}
