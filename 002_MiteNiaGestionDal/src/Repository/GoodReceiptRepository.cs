/*
 * Reads and writes good receipts through four stored procedures named in the constructor. Map
 * builds the parameter object for a receipt. GetAllAsync runs the select procedure once and reads
 * two result sets in order: a filtered page of receipts, each paired with its supplier, then a
 * single paging row. Each call opens and disposes its own connection.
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
    public class GoodReceiptRepository : Repository<GoodReceiptDao>
    {   
        public GoodReceiptRepository(string connectionString) : base(connectionString)
        {        
            this.CreateSoredProcedure = "ps_smg_good_receipt_i";
            this.UpdateSoredProcedure = "ps_smg_good_receipt_u";
            this.SelectSoredProcedure = "ps_smg_good_receipt_s";
            this.DeleteSoredProcedure = "ps_smg_good_receipt_d";
        }
        /// <summary>
        /// Supplier is not among these properties, so the supplier travels only as SupplierId.
        /// </summary>
        public override object Map(GoodReceiptDao item) => new
        {
            item.Id,
            item.OrderId,
            item.Date,
            item.ReceiptDate,
            item.IsValidated,
            item.Observation,
            item.ConditionId,
            item.Number,
            item.Reference,
            item.Status,
            item.SupplierId,
            item.TavAmount,
            item.TTC,
            item.WithoutTaxAmount,
            item.Discount,
            item.ExerciceId,
            item.AdvancePayment,
            item.ShippingModeId,
            item.IsTransferred,
            item.Etag
        };


        public async Task<PaginatedResult<GoodReceiptDao>> GetAllAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int? orderId = null, int page = 1, int size = 200)
        {
            var result = new PaginatedResult<GoodReceiptDao>();
            using (IDbConnection db = Connection)
            {
                // page starts at 1, and the offset skips the earlier pages: page 2 with size 200
                // sends offset 200 and limit 200. Null filters are sent as database NULLs.
                var data = await db.QueryMultipleAsync(SelectSoredProcedure, new
                {
                    id,
                    keyword,
                    startDate,
                    endDate,
                    supplierId,
                    statusId,
                    exerciceId,
                    orderId,
                    offset = (page - 1) * size,
                    limit = size
                }, commandType: CommandType.StoredProcedure);

                // Dapper splits each row at the next column named id, so the columns after that
                // point fill the SupplierDao. The lambda then hangs that supplier on its receipt.
                result.List = data.Read<GoodReceiptDao, SupplierDao, GoodReceiptDao>((GoodReceiptDao receipt, SupplierDao supplier) =>
                {
                    receipt.Supplier = supplier;
                    return receipt;
                }, "id", true).ToList();

                // The second result set must hold exactly one row, or ReadSingle throws. Page and
                // Size are then set from the request rather than from the database.
                result.Pagination = data.ReadSingle<PaginationDao>();
                result.Pagination.Page = page;
                result.Pagination.Size = size;
                db.Close();
                return result;

            }
        }
    }
}
