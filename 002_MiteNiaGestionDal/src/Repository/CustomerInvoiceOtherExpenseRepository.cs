/*
 * Reads the other-expense lines of customer invoices through a select stored procedure, with
 * optional row-id and invoice-id filters. The constructor sets the four procedure names the base
 * class holds. GetAllAsync runs the select one and returns every row it yields.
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
    public class CustomerInvoiceOtherExpenseRepository : Repository<CustomerInvoiceOtherExpenseDao>
    {
        public CustomerInvoiceOtherExpenseRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_customer_invoice_other_expense_i";
            UpdateSoredProcedure = "ps_smg_customer_invoice_other_expense_u";
            SelectSoredProcedure = "ps_smg_customer_invoice_other_expense_s";
            DeleteSoredProcedure = "ps_smg_customer_invoice_other_expense_d";
        }

        public async Task<List<CustomerInvoiceOtherExpenseDao>> GetAllAsync(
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

                // Dapper sends each null filter as a database null and maps columns to properties
                // by name; ToList copies the rows, so no match gives an empty list, not null.
                var result = (await db.QueryAsync<CustomerInvoiceOtherExpenseDao>(SelectSoredProcedure, data, null, null, CommandType.StoredProcedure)).ToList();

                db.Close();

                return result;
            }
        }
    }
}
