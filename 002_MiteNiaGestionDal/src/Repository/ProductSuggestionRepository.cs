/*
 * Lists product suggestions by overriding the base GetAllAsync with a call to its own stored
 * procedure, optionally narrowed by customer.
 */
using Dapper;
using MiteNia.Gestion.Dal.Dao;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    public class ProductSuggestionRepository : Common.Pattern.Repository<SuggestionDao>
    {
        private readonly string ProductSuggestionStoredProcedure;
        public ProductSuggestionRepository(string connectionString) : base(connectionString)
        {
            ProductSuggestionStoredProcedure  = "ps_smg_product_suggestion";
        }
        /// <summary>
        /// Replaces the base listing with the suggestion procedure. A null customerId reaches the
        /// procedure as a database null, and the result is an empty list rather than null when no
        /// row comes back.
        /// </summary>
        public override async Task<List<SuggestionDao>> GetAllAsync(int? customerId = null)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<SuggestionDao>(ProductSuggestionStoredProcedure, new
                {
                    customerId
                },
                commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }
    }
}
