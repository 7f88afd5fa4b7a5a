/*
 * Reads and writes supplier invoice lines through stored procedures named in the constructor.
 * GetAllAsync returns the lines for a given id or invoice id as an unpaged list read from one
 * result set with no joined objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;

namespace MiteNia.Gestion.Dal.Repository
{
    public class SupplierInvoiceItemRepository : Repository<SupplierInvoiceItemDao>
    {
        public SupplierInvoiceItemRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_supplier_invoice_item_i";
            UpdateSoredProcedure = "ps_smg_supplier_invoice_item_u";
            SelectSoredProcedure = "ps_smg_supplier_invoice_item_s";
            DeleteSoredProcedure = "ps_smg_supplier_invoice_item_d";
        }
        /// <summary>
        /// With both arguments null, both parameters are sent as null. Paging and filtering beyond
        /// these two ids are left entirely to the procedure.
        /// </summary>
        public async Task<List<SupplierInvoiceItemDao>> GetAllAsync(int? id = null ,int? invoiceId = null)
        {
            using (var db = Connection)
            {
                var result =(await db.QueryAsync<SupplierInvoiceItemDao>(SelectSoredProcedure, new { id ,invoice_id = invoiceId }, commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }

    }
}
