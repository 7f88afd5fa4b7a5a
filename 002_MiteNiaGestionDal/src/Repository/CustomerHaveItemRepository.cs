/*
 * Handles customer have items, each tied to a have by HaveId, through their four stored
 * procedures. Map lists the columns to project, and GetAllAsync selects by item id or by parent
 * have id.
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
    public class CustomerHaveItemRepository : Repository<CustomerHaveItemDao>
    {
        public CustomerHaveItemRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_customer_have_item_i";
            UpdateSoredProcedure = "ps_smg_customer_have_item_u";
            SelectSoredProcedure = "ps_smg_customer_have_item_s";
            DeleteSoredProcedure = "ps_smg_customer_have_item_d";
        }

        /// <summary>
        /// Produces an anonymous object of the 16 listed fields, among them quantity, unit prices,
        /// tax, discount, Start and End. Any other property of the DAO is left out of it.
        /// </summary>
        public override object Map(CustomerHaveItemDao item)
        {
            return new
            {
                Id = item.Id,
                HaveId = item.HaveId,
                ProductId = item.ProductId,
                Quantity = item.Quantity,
                Reference = item.Reference,
                TavAmount = item.TavAmount,
                TavId = item.TavId,
                UnitPrice = item.UnitPrice,
                WithoutTaxAmount = item.WithoutTaxAmount,
                WithoutTaxUnitPrice = item.WithoutTaxUnitPrice,
                Amount = item.Amount,
                Discount = item.Discount,
                DiscountAmount = item.DiscountAmount,
                Start = item.Start,
                End = item.End,
                Description = item.Description
            };
        }

        public async Task<List<CustomerHaveItemDao>> GetAllAsync(int? id = null, int? haveId = null)
        {
            using (IDbConnection db = Connection)
            {
                // Both filters default to null and are always sent. Rows are mapped flat, one
                // CustomerHaveItemDao per row, with nothing attached.
                var result = await db.QueryAsync<CustomerHaveItemDao>(SelectSoredProcedure, new { Id = id, HaveId = haveId }, commandType: CommandType.StoredProcedure);
                db.Close();
                return result.ToList();
            }
        }
    }
}
