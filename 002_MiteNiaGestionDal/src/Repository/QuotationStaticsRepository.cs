/*
 * Reads one row of quotation statistics for an exercise and date range from its own stored
 * procedure, with optional validation and commercial filters.
 */
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;

namespace MiteNia.Gestion.Dal.Repository
{
    public class QuotationStaticsRepository : Repository<QuotationStaticsDao>
    {
        private readonly string QuotationStaticsStoredProcedure;

        public QuotationStaticsRepository(string connectionString) : base(connectionString)
        {
            QuotationStaticsStoredProcedure  = "ps_smg_quotation_statics";
        }

        /// <summary>
        /// isValidated defaults to true and commercialId to null. Only the first row is returned,
        /// or null when the procedure returns none.
        /// </summary>
        public async Task<QuotationStaticsDao> GetAsync(int exerciceId, DateTime from, DateTime to, bool isValidated = true, int? commercialId = null)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<QuotationStaticsDao>(QuotationStaticsStoredProcedure, new
                {
                    exerciceId,
                    from,
                    to,
                    isValidated,
                    commercialId
                },
                commandType: CommandType.StoredProcedure)).FirstOrDefault();
                db.Close();
                return result;
            }
        }
    }
}
