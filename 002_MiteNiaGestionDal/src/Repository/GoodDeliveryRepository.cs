/*
 * Reads and writes good deliveries through four stored procedures, whose names the constructor
 * stores on the inherited repository properties. Map turns a delivery into the parameter object
 * that Dapper binds by property name. GetAllAsync runs the select procedure once and reads two
 * result sets: a filtered page of deliveries, each paired with its customer, then one paging row.
 * Every call takes its own connection from Connection and disposes it before returning.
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
using static Dapper.SqlMapper;

namespace MiteNia.Gestion.Dal.Repository
{
    public class GoodDeliveryRepository : Repository<GoodDeliveryDao>
    {
        public GoodDeliveryRepository(string connectionString) : base(connectionString)
        {
            this.CreateSoredProcedure = "ps_smg_good_delivery_i";
            this.UpdateSoredProcedure = "ps_smg_good_delivery_u";
            this.SelectSoredProcedure = "ps_smg_good_delivery_s";
            this.DeleteSoredProcedure = "ps_smg_good_delivery_d";
        }

        /// <summary>
        /// Only the listed properties become procedure parameters, each under its own name.
        /// Customer is left out, so a delivery's customer is sent only as CustomerId.
        /// </summary>
        public override object Map(GoodDeliveryDao item) => new
        {
            item.Id,
            item.Date,
            item.DeliveryDate,
            item.IsValidated,
            item.Observation,
            item.OrderId,
            item.Number,
            item.Reference,
            item.CustomerId,
            item.TavAmount,
            item.TTC,
            item.WithoutTaxAmount,
            item.Discount,
            item.ExerciceId,
            item.AdvancePayment,
            item.Status,
            item.ShippingModeId,
            item.ConditionId,
            item.QuotationId,
            item.CommercialId,
            item.IsTransferred,
            item.Etag
        };


        /// <summary>
        /// Every filter is nullable and is passed as it stands, so a null filter reaches the
        /// procedure as a database NULL. page starts at 1: page 3 with size 200 sends offset 400
        /// and limit 200.
        /// </summary>
        public async Task<PaginatedResult<GoodDeliveryDao>> GetAllAsync(int? id, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? commercialId = null, int? statusId = null, int? exerciceId = null, int? companyId = null, int? quotationId = null, int? orderId = null, int page = 1, int size = 200)
        {
            var result = new PaginatedResult<GoodDeliveryDao>();
            using (IDbConnection db = Connection)
            {
                var data = await db.QueryMultipleAsync(SelectSoredProcedure, new
                {
                    id,
                    keyword,
                    startDate,
                    endDate,
                    customerId,
                    commercialId,
                    statusId,
                    exerciceId,
                    companyId,
                    quotationId,
                    orderId,
                    offset = (page - 1) * size,
                    limit = size
                }, commandType: CommandType.StoredProcedure);

                // Each row of the first result set holds delivery columns followed by customer
                // columns. Dapper starts the CustomerDao at the next column named id, and the
                // lambda attaches each customer to its delivery. The grid must be read in this
                // order, rows before the paging row.
                result.List = data.Read<GoodDeliveryDao, CustomerDao, GoodDeliveryDao>((GoodDeliveryDao delivery, CustomerDao customer) =>
                {
                    delivery.Customer = customer;
                    return delivery;
                }, "id", true).ToList();

                // ReadSingle throws unless the second result set has exactly one row. Page and
                // Size are then overwritten with the values the caller asked for.
                result.Pagination = data.ReadSingle<PaginationDao>();
                result.Pagination.Page = page;
                result.Pagination.Size = size;
                db.Close();
                return result;

            }
        }
    }
}
