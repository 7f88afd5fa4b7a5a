/*
 * Reads TavRas state rows for one exercice through a single stored procedure via Dapper. It uses
 * the base Repository's connection and takes optional third-party and date-range filters.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using System.Collections.Generic;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;


namespace MiteNia.Gestion.Dal.Repository
{
    internal class TavRasStateRepository : Repository<TavRasStateDao>
    {
        private readonly string SalesStateSoredProcedure = "ps_smg_tav_ras_state_s";
        public TavRasStateRepository(string connectionString) : base(connectionString)
        {
        }

        /// <summary>
        /// A null thirdId, start or end is sent as null, and the procedure decides what that means.
        /// </summary>
        public async Task<List<TavRasStateDao>> GetAllAsync(int exerciceId, ThirdPartyFamilyTypeEnumDao type, int? thirdId, DateTime? start, DateTime? end)
        {
            using (IDbConnection db = Connection)
            {
                // Dapper names the parameters after these property names, so renaming a variable
                // changes the parameter that is sent.
                var result = (await db.QueryAsync<TavRasStateDao>(SalesStateSoredProcedure, new
                {
                    exerciceId,
                    thirdId,
                    type,
                    start,
                    end

                }, commandType: CommandType.StoredProcedure)).ToList();

                db.Close();
                return result;
            }
        }
    }
}
