/*
 * Accesses payment deadlines through four stored procedures named in the constructor. GetAllAsync
 * passes a required invoice id to the select procedure and returns the matching deadlines as a
 * list.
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
using static Dapper.SqlMapper;

namespace MiteNia.Gestion.Dal.Repository
{
    public class PaymentDeadlineRepository:Repository<PaymentDeadlineDao>
    {
        public PaymentDeadlineRepository(string connectionString) : base(connectionString)
        {
            this.CreateSoredProcedure = "ps_smg_payment_deadline_i";
            this.UpdateSoredProcedure = "ps_smg_payment_deadline_u";
            this.SelectSoredProcedure = "ps_smg_payment_deadline_s";
            this.DeleteSoredProcedure = "ps_smg_payment_deadline_d";
        }

        public async Task<List<PaymentDeadlineDao>> GetAllAsync(int invoiceId)
        {
            using (IDbConnection db = Connection)
            {
                // No explicit Close is made here. Leaving the using block disposes the connection,
                // which closes it as well.
                var data = (await db
                    .QueryAsync<PaymentDeadlineDao>(SelectSoredProcedure,new { invoiceId },commandType:CommandType.StoredProcedure)).ToList();
                return data;
            }
        }

    }
}
