/*
 * Reads overall statistics and summaries of sales and purchases, each from its own stored
 * procedure, returning one row per call. The three procedure names are public readonly fields, so
 * callers can read them but they are fixed once the constructor has run.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    public class StaticsRepository : Repository<StaticsDao>
    {
        public readonly string StaticsStoredProcedure;
        public readonly string SalesResumeStoredProcedure;
        public readonly string PurchasesResumeStoredProcedure;


        public StaticsRepository(string connectionString) : base(connectionString)
        {
            StaticsStoredProcedure = "ps_smg_statics";
            SalesResumeStoredProcedure = "ps_smg_sales_resume";
            PurchasesResumeStoredProcedure = "ps_smg_purchases_resume";
        }

        /// <summary>
        /// Returns the first row for the exercise and date range, or null. isActivated defaults to
        /// true and commercialId to null.
        /// </summary>
        public async Task<StaticsDao> GetAsync(int exerciceId, DateTime from, DateTime to, bool isActivated = true, int? commercialId = null)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<StaticsDao>(StaticsStoredProcedure, new
                {
                    exerciceId,
                    from,
                    to,
                    isActivated,
                    commercialId
                },
                commandType: CommandType.StoredProcedure)).FirstOrDefault();
                db.Close();
                return result;
            }
        }

        /// <summary>
        /// commercialId has no default and must be passed, though it may be null. The sales and
        /// purchases summaries both map to StaticsResumeDao.
        /// </summary>
        public async Task<StaticsResumeDao> GetSalesResumeAsync(int exerciceId, int? commercialId)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<StaticsResumeDao>(SalesResumeStoredProcedure, new
                {
                    exerciceId,
                    commercialId
                },
                commandType: CommandType.StoredProcedure)).FirstOrDefault();
                db.Close();
                return result;
            }
        }

        /// <summary>
        /// Takes only the exercise, with no commercial filter. Returns the first row, or null when
        /// the procedure returns none.
        /// </summary>
        public async Task<StaticsResumeDao> GetPurchasesResumeAsync(int exerciceId)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<StaticsResumeDao>(PurchasesResumeStoredProcedure, new
                {
                    exerciceId
                },
                commandType: CommandType.StoredProcedure)).FirstOrDefault();
                db.Close();
                return result;
            }
        }
    }
}
