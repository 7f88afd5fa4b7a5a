/*
 * Handles trade commissions through the four standard procedure names plus two more for commission
 * calculation. GetAllAsync lists a company's commissions, optionally narrowed to one id, while
 * GetCalculatedCommissionAsync fetches calculated totals for a commercial over a date range and,
 * on request, runs a second query whose detail rows are attached to the first total.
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
    public class TradeCommissionRepository : Repository<TradeCommissionDao>
    {
        /// <summary>
        /// Set once in the constructor and used only by GetCalculatedCommissionAsync.
        /// </summary>
        private readonly string CalculatedComProcedure;
        private readonly string CalculatedComDetailsProcedure;
        public TradeCommissionRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_trade_commission_i";
            UpdateSoredProcedure = "ps_smg_trade_commission_u";
            SelectSoredProcedure = "ps_smg_trade_commission_s";
            DeleteSoredProcedure = "ps_smg_trade_commission_d";
            CalculatedComProcedure = "ps_calculated_commercial_commission";
            CalculatedComDetailsProcedure = "ps_calculated_commercial_commission_details";
        }
        /// <summary>
        /// companyId is required while id is nullable; both go to the select procedure unchanged.
        /// </summary>
        public async Task<List<TradeCommissionDao>> GetAllAsync(int? id, int companyId)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<TradeCommissionDao>(SelectSoredProcedure,
                    new
                    {
                        CompanyId = companyId,
                        Id = id
                    },
                    commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }
        /// <summary>
        /// The same four parameters go to both procedures, with payment sent as IsPayment.
        /// </summary>
        public async Task<List<CalculatedCommercialCommissionDao>> GetCalculatedCommissionAsync(int commercialId, DateTime? startDate, DateTime? endDate, bool payment, bool details = false)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<CalculatedCommercialCommissionDao>(CalculatedComProcedure,
                    new
                    {
                        CommercialId = commercialId,
                        StartDate = startDate,
                        EndDate = endDate,
                        IsPayment = payment
                    },
                    commandType: CommandType.StoredProcedure)).ToList();
                db.Close();

                // Only the first returned row gets Details, and only when details is true; with no
                // rows or with details false, every row keeps Details null, and an empty list is
                // returned when nothing matched.
                var data = result.FirstOrDefault();
                if (data != null && details)
                    data.Details = (await db.QueryAsync<CalculatedDetailsDao>(CalculatedComDetailsProcedure,
                       new
                       {
                           CommercialId = commercialId,
                           StartDate = startDate,
                           EndDate = endDate,
                           IsPayment = payment
                       },
                       commandType: CommandType.StoredProcedure)).ToList();

                return result;
            }
        }
    }
}
