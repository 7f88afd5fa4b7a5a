/*
 * Accesses the items of a payment condition through four stored procedures named in the
 * constructor. GetAllAsync asks the select procedure for the items of one condition and returns
 * the rows as a list, closing the connection before returning.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Linq;
using MiteNia.Gestion.Dal.Dao.Enum;
using static Dapper.SqlMapper;

namespace MiteNia.Gestion.Dal.Repository
{
    public class PaymentConditionItemRepository : Repository<PaymentConditionItemDao>
    {
        public PaymentConditionItemRepository(string connectionString) : base(connectionString)
        {
            this.CreateSoredProcedure = "ps_smg_payment_condition_item_i";
            this.UpdateSoredProcedure = "ps_smg_payment_condition_item_u";
            this.SelectSoredProcedure = "ps_smg_payment_condition_item_s";
            this.DeleteSoredProcedure = "ps_smg_payment_condition_item_d";
        }

        public async Task<List<PaymentConditionItemDao>> GetAllAsync(int conditionId)
        {
            using (IDbConnection db = Connection)
            {
                // conditionId is not nullable, so every call passes a condition for the procedure
                // to filter by. The rows keep the order in which the procedure returns them.
                var data = (await db
                    .QueryAsync<PaymentConditionItemDao>(SelectSoredProcedure,new {conditionId}, commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return data;
            }
        }

    }
}
