/*
 * Manages customer haves through their stored procedures. Map gives the 18 scalar fields, and the
 * paged GetAllAsync runs the select procedure once and reads two result sets from it. The first
 * set holds haves joined with their invoice and customer, which are attached to each have. The
 * second set is a single pagination row, which is then stamped with the caller's page and size.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    public class CustomerHaveRepository : Repository<CustomerHaveDao>
    {
        public CustomerHaveRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_customer_have_i";
            UpdateSoredProcedure = "ps_smg_customer_have_u";
            SelectSoredProcedure = "ps_smg_customer_have_s";
            DeleteSoredProcedure = "ps_smg_customer_have_d";
        }

        /// <summary>
        /// Customer and Invoice, attached when reading, are not in this projection. Status and Etag
        /// are copied as they stand, alongside the amounts and the link ids.
        /// </summary>
        public override object Map(CustomerHaveDao item)
        {
            return new
            {
                Id = item.Id,
                Date = item.Date,
                IsValidated = item.IsValidated,
                Observation = item.Observation,
                InvoiceId = item.InvoiceId,
                Number = item.Number,
                Reference = item.Reference,
                ConditionId = item.ConditionId,
                CustomerId = item.CustomerId,
                TavAmount = item.TavAmount,
                TTC = item.TTC,
                WithoutTaxAmount = item.WithoutTaxAmount,
                Discount = item.Discount,
                AdvancePayment = item.AdvancePayment,
                Status = item.Status,
                Etag = item.Etag,
                ExerciceId = item.ExerciceId,
                CommercialId = item.CommercialId
            };
        }

        public async Task<PaginatedResult<CustomerHaveDao>> GetAllAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? statusId = null, int? exerciceId = null, int? invoiceId = null, int? companyId = null, int page = 1, int size = 200)
        {
            var result = new PaginatedResult<CustomerHaveDao>();
            using (IDbConnection db = Connection)
            {
                // Filters left null are still sent. Page becomes an offset: page 2 with size 50
                // gives (2 - 1) * 50 = 50, so the first 50 rows are skipped.
                var data = await db.QueryMultipleAsync(SelectSoredProcedure, new { Id = id, Keyword = keyword, StartDate = startDate, EndDate = endDate, CustomerId = customerId, StatusId = statusId, ExerciceId = exerciceId, InvoiceId = invoiceId, CompanyId = companyId, Page = (page - 1) * size, Size = size }, commandType: CommandType.StoredProcedure);
                // Each row is split at its id columns into have, invoice and customer, in that
                // order. The customer is set directly on the have whether or not an invoice is
                // linked.
                result.List = data.Read<CustomerHaveDao, CustomerInvoiceDao, CustomerDao, CustomerHaveDao>((have, invoice, customer) =>
                {
                    have.Customer = customer;
                    have.Invoice = invoice;
                    return have;
                }, splitOn: "id").ToList();
                // Must follow the list read, since the reader only moves forward. ReadSingle
                // expects exactly one row, and its Page and Size are then replaced by the caller's
                // values.
                result.Pagination = data.ReadSingle<PaginationDao>();
                result.Pagination.Page = page;
                result.Pagination.Size = size;
                db.Close();
                return result;
            }
        }
    }
}
