/*
 * Handles quotation lines through four stored procedures set in the constructor. It adds a listing
 * that filters by line id or by quotation id.
 */
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;

namespace MiteNia.Gestion.Dal.Repository
{
    public class QuotationItemRepository : Repository<QuotationItemDao>
    {
        public QuotationItemRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_quotation_item_i";
            UpdateSoredProcedure = "ps_smg_quotation_item_u";
            SelectSoredProcedure = "ps_smg_quotation_item_s";
            DeleteSoredProcedure = "ps_smg_quotation_item_d";
        }

        public async Task<List<QuotationItemDao>> GetAllAsync(
            int? id = null,
            int? quotationId = null)
        {
            using (IDbConnection db = Connection)
            {
                // Rows map straight onto QuotationItemDao by column name with no nested objects.
                // ToList builds the list before the connection closes, and either filter may be
                // null.
                var result = (await db.QueryAsync<QuotationItemDao>(SelectSoredProcedure,
                        new
                        {
                            id,
                            quotationId
                        },
                        commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }
    }
}
