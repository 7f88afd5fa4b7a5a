/*
 * Manages quotations through four stored procedures and adds a paged listing that attaches the
 * customer to each quotation. GetAllAsync reads two result sets from a single call, the joined
 * rows first and the paging row second, and the reads must follow that order. Map decides which
 * quotation fields are written.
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
    public class QuotationRepository : Repository<QuotationDao>
    {
        public QuotationRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_quotation_i";
            UpdateSoredProcedure = "ps_smg_quotation_u";
            SelectSoredProcedure = "ps_smg_quotation_s";
            DeleteSoredProcedure = "ps_smg_quotation_d";
        }

        /// <summary>
        /// Projects only the scalar quotation fields. The Customer object attached during listing
        /// is not included.
        /// </summary>
        public override object Map(QuotationDao item) =>
           new
           {
               item.Id,
               item.Date,
               item.IsValidated,
               item.Observation,
               item.ConditionId,
               item.StatusId,
               item.Number,
               item.Reference,
               item.CustomerId,
               item.TavAmount,
               item.TTC,
               item.WithoutTaxAmount,
               item.Discount,
               item.ExerciceId,
               item.DeliveryTime,
               item.ShippingModeId,
               item.CommercialId,
               item.IsTransferred,
               item.Etag
           };


        /// <summary>
        /// All filters go to the procedure unchanged, with null values sent as database nulls. Page
        /// numbers start at 1: page 2 with size 50 sends skip 50 and take 50.
        /// </summary>
        public async Task<PaginatedResult<QuotationDao>> GetAllAsync(
            int? id = null,
            string keyword = null,
            DateTime? startDate = null,
            DateTime? endDate = null,
            int? customerId = null,
            int? commercialId = null,
            int? statusId = null,
            int? exerciceId = null,
            int page = 1, int size = 200)
        {
            var paginatedResult = new PaginatedResult<QuotationDao>();

            using (IDbConnection db = Connection)
            {
                var data = await db.QueryMultipleAsync(SelectSoredProcedure,
                        new
                        {
                            id,
                            keyword,
                            startDate,
                            endDate,
                            customerId,
                            commercialId,
                            statusId,
                            exerciceId,
                            skip = (page - 1) * size,
                            take = size
                        },
                        commandType: CommandType.StoredProcedure);

                // Quotation columns come first, and the customer columns start from the second id
                // column. The lambda sets Customer on each quotation.
                paginatedResult.List = data.Read<QuotationDao, CustomerDao, QuotationDao>(
                (order, customer) =>
                {
                    order.Customer = customer;
                    return order;
                }, "id").ToList();

                // Unlike the product listing, the whole paging row maps onto PaginationDao by the
                // procedure's column names, and then Page and Size are overwritten with the
                // request values. The second result set must have exactly one row, or ReadSingle
                // throws.
                paginatedResult.Pagination = data.ReadSingle<PaginationDao>();
                paginatedResult.Pagination.Page = page;
                paginatedResult.Pagination.Size = size;
                db.Close();
                return paginatedResult;
            }


        }
    }
}
