/*
 * Reads and writes customer invoice items through their four stored procedures. It adds a select
 * filtered by an optional item id or an optional invoice id.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using static Dapper.SqlMapper;

namespace MiteNia.Gestion.Dal.Repository
{
    public class CustomerInvoiceItemRepository : Repository<CustomerInvoiceItemDao>
    {
        public CustomerInvoiceItemRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_customer_invoice_item_i";
            UpdateSoredProcedure = "ps_smg_customer_invoice_item_u";
            SelectSoredProcedure = "ps_smg_customer_invoice_item_s";
            DeleteSoredProcedure = "ps_smg_customer_invoice_item_d";
        }

        public async Task<List<CustomerInvoiceItemDao>> GetAllAsync(int? id = null, int? invoiceId = null)
        {
            using (IDbConnection db = Connection)
            {
                // Both parameters are sent even when null. The rows map flat into
                // CustomerInvoiceItemDao and are buffered into a list before the connection
                // closes.
                var result = await db.QueryAsync<CustomerInvoiceItemDao>(SelectSoredProcedure, new { Id = id, InvoiceId = invoiceId }, commandType: CommandType.StoredProcedure);
                db.Close();
                return result.ToList();
            }
        }
    }
}
