/*
 * Manages the links between a payment and the items it settles, through four stored procedures.
 * Map narrows what is sent on insert and update to the link keys. GetAllAsync lists the links of
 * one payment for one item type. DeleteAsync removes a link identified by the payment, the item
 * type and a type id.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using static Dapper.SqlMapper;


namespace MiteNia.Gestion.Dal.Repository
{
    public class PaymentItemRepository : Repository<PaymentItemDao>
    {
        public PaymentItemRepository(string connectionString) : base(connectionString)
        {
            this.CreateSoredProcedure = "ps_smg_payment_item_i";
            this.UpdateSoredProcedure = "ps_smg_payment_item_u";
            this.SelectSoredProcedure = "ps_smg_payment_item_s";
            this.DeleteSoredProcedure = "ps_smg_payment_item_d";
        }

        /// <summary>
        /// Only these three keys become parameters, so writes that go through Map carry the link
        /// and nothing else about the payment or item.
        /// </summary>
        public override object Map(PaymentItemDao item) => new
        {
            item.PaymentId,
            item.ItemTypeId,
            item.ItemId
        };

        /// <summary>
        /// When itemType is omitted it is sent as CustomerInvoice, and Dapper passes the enum as
        /// its integer value.
        /// </summary>
        public async Task<List<PaymentItemDao>> GetAllAsync(int paymentId, ItemsEnumDao itemType = ItemsEnumDao.CustomerInvoice)
        {
            using (IDbConnection db = Connection)
            {
                var data = (await db
                    .QueryAsync<PaymentItemDao>(SelectSoredProcedure,new {paymentId,itemType},commandType:CommandType.StoredProcedure)).ToList();

                return data;
            }
        }

        /// <summary>
        /// Returns true whenever ExecuteAsync completes, however many rows were deleted. A database
        /// error surfaces as an exception instead of false.
        /// </summary>
        public async Task<bool> DeleteAsync(int paymentId, ItemsEnumDao itemType, int typeId)
        {
            using (IDbConnection db = Connection)
            {
                await db.ExecuteAsync(DeleteSoredProcedure, new
                {
                    paymentId,
                    itemType,
                    typeId
                }, commandType: CommandType.StoredProcedure);
                db.Close();
                return true;
            }
        }
    }
}
