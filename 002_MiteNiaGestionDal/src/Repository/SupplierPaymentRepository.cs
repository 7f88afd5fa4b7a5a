/*
 * Reads and writes supplier payments through four stored procedure names held in members inherited
 * from the Repository base. Map flattens a payment into an anonymous object of its scalar fields,
 * while GetAllAsync runs the select procedure once and reads two result sets in order: payment
 * rows joined with their supplier and payment mode, then a single pagination row.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    public class SupplierPaymentRepository : Repository<SupplierPaymentDao>
    {
        public SupplierPaymentRepository(string connectionString) : base(connectionString)
        {
            // The names go into inherited members; GetAllAsync below reads SelectSoredProcedure.
            CreateSoredProcedure = "ps_smg_supplier_payment_i";
            UpdateSoredProcedure = "ps_smg_supplier_payment_u";
            SelectSoredProcedure = "ps_smg_supplier_payment_s";
            DeleteSoredProcedure = "ps_smg_supplier_payment_d";
        }
        /// <summary>
        /// Lists only scalar fields; the Supplier and PaymentMode objects that GetAllAsync attaches
        /// are left out.
        /// </summary>
        public override object Map(SupplierPaymentDao item)
        {
            return new
            {
                item.Id,
                item.InvoiceId,
                item.HaveId,
                item.Number,
                item.PaymentModeId,
                item.Reference,
                item.Amount,
                item.WithoutTaxAmount,
                item.Date,
                item.DeadLineDate,
                item.SupplierId,
                item.AmountType,
                item.ExerciceId,
                item.Unpaid
            };
        }
        /// <summary>
        /// page counts from 1: page 3 with size 200 sends Skip 400 and Take 200. Filters left null
        /// are sent as null parameters.
        /// </summary>
        public async Task<PaginatedResult<SupplierPaymentDao>> GetAllAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, DateTime? deadLineStartDate = null, DateTime? deadLineEndDate = null, int? paymentModeId = null, int? supplierId = null, int? exerciceId = null, int? invoiceId = null, int page = 1, int size = 200)
        {
            var result = new PaginatedResult<SupplierPaymentDao>();
            using (IDbConnection db = Connection)
            {
                var data = await db.QueryMultipleAsync(SelectSoredProcedure, new
                {
                    Id = id,
                    Keyword = keyword,
                    StartDate = startDate,
                    EndDate = endDate,
                    DeadLineStartDate = deadLineStartDate,
                    DeadLineEndDate = deadLineEndDate,
                    PaymentModeId = paymentModeId,
                    SupplierId = supplierId,
                    ExerciceId = exerciceId,
                    InvoiceId = invoiceId,
                    Skip = (page - 1) * size,
                    Take = size
                }, commandType: CommandType.StoredProcedure);
                // Each row is cut at the columns named id into payment, supplier and payment mode
                // parts, so the procedure's column order must match these three types.
                result.List = data.Read<SupplierPaymentDao, SupplierDao, PaymentModeDao, SupplierPaymentDao>((payment, supplier, paymentMode) =>
                {
                    payment.Supplier = supplier;
                    payment.PaymentMode = paymentMode;
                    return payment;
                }, "id").ToList();
                // Must come after the list read, because result sets are read in order; ReadSingle
                // throws unless the second set holds exactly one row, and Page and Size are then
                // overwritten with the requested values.
                result.Pagination = data.ReadSingle<PaginationDao>();
                result.Pagination.Page = page;
                result.Pagination.Size = size;
                db.Close();
                return result;
            }
        }
    }
}
