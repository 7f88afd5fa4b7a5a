/*
 * Lists sales state rows for a company between two dates through a single stored procedure. The
 * class has no access modifier, so it is internal and only code in the same assembly can use it.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    class SalesStateRepository : Repository<SalesStateDao>
    {
        /// <summary>
        /// The name is set by an initializer rather than in the constructor, and the base procedure
        /// names are left as they are.
        /// </summary>
        private readonly string SalesStateSoredProcedure = "ps_smg_sales_state_s";
        public SalesStateRepository(string connectionString) : base(connectionString)
        {

        }

        /// <summary>
        /// start and end are passed to the procedure unchanged, and all returned rows are kept.
        /// </summary>
        public async Task<List<SalesStateDao>> GetAllAsync(int companyId, DateTime start, DateTime end)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<SalesStateDao>(SalesStateSoredProcedure, new
                {
                    companyId,
                    start,
                    end
                },
                commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }


        }
    }
}
