/*
 * Reads counters through the select stored procedure named in the constructor, filtered by type,
 * exercise and company.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Dal.Repository.Interfaces;

namespace MiteNia.Paie.Dal.Repository
{
    public class CounterRepository : Repository<CounterDao>, ICounterRepository
    {
        #region Constructor

        public CounterRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smp_counter_i";
            UpdateSoredProcedure = "ps_smp_counter_u";
            SelectSoredProcedure = "ps_smp_counter_s";
            DeleteSoredProcedure = "ps_smp_counter_d";
        }
        #endregion

        #region Public method

        /// <summary>
        /// Obtenir la liste des compteurs
        /// </summary>

        public async Task<List<CounterDao>> GetAllAsync(ItemsEnumDao? typeId, Guid? exerciceId, Guid? companyId)
        {
            using (var db = Connection)
            {
                // Dapper sends the nullable enum typeId as its underlying integer value. Any of
                // the three filters left null reaches the procedure as a database null, and the
                // filtering itself happens inside the procedure.
                return (await db.QueryAsync<CounterDao>(SelectSoredProcedure,
                    new { typeId, exerciceId, companyId },
                    commandType: CommandType.StoredProcedure)).ToList();
            }
        }
        #endregion

    }
}
