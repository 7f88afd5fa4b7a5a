/*
 * Reads the other-tax lines of customer invoices through a select stored procedure, with optional
 * row-id and invoice-id filters. The constructor sets the four procedure names kept on the base
 * class. GetAllAsync runs the select one and returns all its rows.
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
    public class CustomerInvoiceOtherTaxeRepository : Repository<CustomerInvoiceOtherTaxeDao>
    {
        public CustomerInvoiceOtherTaxeRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_customer_invoice_other_taxe_i";
            UpdateSoredProcedure = "ps_smg_customer_invoice_other_taxe_u";
            SelectSoredProcedure = "ps_smg_customer_invoice_other_taxe_s";
            DeleteSoredProcedure = "ps_smg_customer_invoice_other_taxe_d";
        }

        public async Task<List<CustomerInvoiceOtherTaxeDao>> GetAllAsync(
            int? id = null,
            int? invoiceId = null)
        {
            using (IDbConnection db = Connection)
            {
                var data = new
                {
                    id,
                    invoice_id = invoiceId,
                };

                // Null filters go to the procedure as database nulls; result columns bind to
                // properties by name, and an empty result set comes back as an empty list.
                var result = (await db.QueryAsync<CustomerInvoiceOtherTaxeDao>(SelectSoredProcedure, data, null, null, CommandType.StoredProcedure)).ToList();

                db.Close();

                return result;
            }
        }
    }
}
