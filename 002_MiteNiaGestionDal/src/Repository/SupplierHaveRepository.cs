/*
 * Reads and writes supplier have documents through stored procedures named in the constructor. Map
 * flattens a have into snake_case fields, including its totals, status and etag. GetAllAsync runs
 * the paged select, attaches to each row the invoice and supplier read in the same result set, and
 * then reads a pagination row.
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
    public class SupplierHaveRepository : Repository<SupplierHaveDao>
    {
        public SupplierHaveRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_supplier_have_i";
            UpdateSoredProcedure = "ps_smg_supplier_have_u";
            SelectSoredProcedure = "ps_smg_supplier_have_s";
            DeleteSoredProcedure = "ps_smg_supplier_have_d";
        }
        /// <summary>
        /// Sends header values as stored, including totals such as ttc and tav_amount and the etag;
        /// nothing here recomputes totals or checks the etag.
        /// </summary>
        public override object Map(SupplierHaveDao item)
        {
            return new
            {
                id = item.Id,
                date = item.Date,
                is_validated = item.IsValidated,
                observation = item.Observation,
                invoice_id = item.InvoiceId,
                number = item.Number,
                reference = item.Reference,
                condition_id = item.ConditionId,
                supplier_id = item.SupplierId,
                tav_amount  = item.TavAmount,
                ttc = item.TTC,
                without_tax_amount = item.WithoutTaxAmount,
                discount = item.Discount,
                advance_payment = item.AdvancePayment,
                status = item.Status,
                etag = item.Etag,
                exercice_id = item.ExerciceId,
            };
        }

        /// <summary>
        /// Every filter is optional, and company_id is passed through to the procedure even though
        /// the have itself carries no company field. Page is 1-based: page 1 gives offset 0, and
        /// page 4 with size 50 gives offset 150.
        /// </summary>
        public async Task<PaginatedResult<SupplierHaveDao>> GetAllAsync(int? id = null, string keyword = null, DateTime? startDate = null,
            DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int? invoiceId = null,int? companyId=null, int page = 1, int size = 200)
        {
            var result = new PaginatedResult<SupplierHaveDao>();
            using (var db = Connection)
            {
                var data = await db.QueryMultipleAsync(SelectSoredProcedure, new
                {
                    id,
                    keyword,
                    start_date = startDate,
                    end_date = endDate,
                    supplier_id = supplierId,
                    status_id = statusId,
                    exercice_id = exerciceId,
                    invoice_id = invoiceId,
                    company_id = companyId,
                    offset = (page - 1) * size,
                    size
                }, commandType: CommandType.StoredProcedure);
                // The split at each id column expects the columns in the order have, invoice,
                // supplier, matching the generic order of Read. Swapping them in the procedure
                // would put invoice columns into the SupplierDao.
                result.List = (data.Read<SupplierHaveDao, SupplierInvoiceDao, SupplierDao, SupplierHaveDao>((have, invoice, supplier) =>
                {
                    have.Supplier = supplier;
                    have.Invoice = invoice;
                    return have;
                }, splitOn: "id")).ToList();
                // The second result set must be exactly one PaginationDao row, or ReadSingle
                // throws. Page and Size are replaced by the requested values.
                result.Pagination = data.ReadSingle<PaginationDao>();
                result.Pagination.Page = page;
                result.Pagination.Size = size;
                db.Close();
                return result;
            }
        }

    }
}
