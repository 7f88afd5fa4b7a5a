/*
 * Reads feature-right rows for a user by calling the select stored procedure with an optional user
 * id. A null user id is sent as a database null, and the rows come back as a list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using Dapper;

using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;

namespace MiteNia.Gestion.Dal.Repository
{
    public class FeatureRightRepository : Repository<FeatureRightDao>
    {
        public FeatureRightRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_feature_right_i";
            UpdateSoredProcedure = "ps_smg_feature_right_u";
            SelectSoredProcedure = "ps_smg_feature_right_s";
            DeleteSoredProcedure = "ps_smg_feature_right_d";
        }

        public async Task<List<FeatureRightDao>> GetAllByUserAsync(int? userId = null)
        {
            using (IDbConnection db = Connection)
            {
                var data = new
                {
                    user_id = userId,
                };

                // Rows map to FeatureRightDao by column name; an empty result set gives an empty
                // list rather than null.
                var result = (await db.QueryAsync<FeatureRightDao>(SelectSoredProcedure, data, null, null, CommandType.StoredProcedure)).ToList();

                db.Close();

                return result;
            }
        }
    }
}
