/*
 * Accesses good-receipt line items through four stored procedures named in the constructor.
 * GetAllAsync runs the select procedure with an optional line id and an optional receipt id, and
 * returns the rows it yields as a list.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    public class GoodReceiptItemRepository : Repository<GoodReceiptItemDao>
    {

        public GoodReceiptItemRepository(string connectionString) : base(connectionString)
        {
            this.CreateSoredProcedure = "ps_smg_good_receipt_item_i";
            this.UpdateSoredProcedure = "ps_smg_good_receipt_item_u";
            this.SelectSoredProcedure = "ps_smg_good_receipt_item_s";
            this.DeleteSoredProcedure = "ps_smg_good_receipt_item_d";
        }

        public async Task<List<GoodReceiptItemDao>> GetAllAsync(int? id = null, int? receiptId = null)
        {
            using (IDbConnection db = Connection)
            {
                // Both filters default to null and reach the procedure as database NULLs.
                // QueryAsync buffers rows by default, so the list is complete before Close runs.
                var data = (await db
                  .QueryAsync<GoodReceiptItemDao>(SelectSoredProcedure, new
                   {
                      id,
                      receiptId
                   }, commandType: CommandType.StoredProcedure))
           .ToList();
                db.Close();

                return data;
            }
        }
    }
}
