/*
 * Reads and writes the extra taxes attached to a supplier invoice through stored procedures named
 * in the constructor. GetAllAsync returns the tax rows for a given id or invoice id as a plain
 * list, with no paging and no joined objects.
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
    public class SupplierInvoiceOtherTaxeRepository : Repository<SupplierInvoiceOtherTaxeDao>
    {
        public SupplierInvoiceOtherTaxeRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_supplier_invoice_other_taxe_i";
            UpdateSoredProcedure = "ps_smg_supplier_invoice_other_taxe_u";
            SelectSoredProcedure = "ps_smg_supplier_invoice_other_taxe_s";
            DeleteSoredProcedure = "ps_smg_supplier_invoice_other_taxe_d";
        }
        /// <summary>
        /// Uses the same invoice_id parameter name as the invoice line repository, so both are
        /// fetched per invoice the same way. Null arguments are sent as null parameters.
        /// </summary>
        public async Task<List<SupplierInvoiceOtherTaxeDao>> GetAllAsync(int? id = null ,int? invoiceId = null)
        {
            using (var db = Connection)
            {
                var result =(await db.QueryAsync<SupplierInvoiceOtherTaxeDao>(SelectSoredProcedure, new { id ,invoice_id = invoiceId }, commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }
    }
}
