/*
 * Reads and writes the lines of a supplier have document through stored procedures named in the
 * constructor. Map turns a line into snake_case parameter fields. GetAllAsync returns the lines
 * matching an id or a parent have id as a plain, unpaged list.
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
    public class SupplierHaveItemRepository : Repository<SupplierHaveItemDao>
    {
        public SupplierHaveItemRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_supplier_have_item_i";
            UpdateSoredProcedure = "ps_smg_supplier_have_item_u";
            SelectSoredProcedure = "ps_smg_supplier_have_item_s";
            DeleteSoredProcedure = "ps_smg_supplier_have_item_d";
        }
        /// <summary>
        /// supplier_have_id carries HaveId. This is the same parameter name GetAllAsync filters on,
        /// which links each line to its parent have document. Amount, tax and discount fields are
        /// passed as stored, with nothing computed here.
        /// </summary>
        public override object Map(SupplierHaveItemDao item)
        {
            return new
            {
                id = item.Id,
                supplier_have_id = item.HaveId,
                product_id = item.ProductId,
                quantity = item.Quantity,
                reference = item.Reference,
                tav_amount = item.TavAmount,
                tav_id = item.TavId,
                unit_price = item.UnitPrice,
                without_tax_amount = item.WithoutTaxAmount,
                without_tax_unit_price = item.WithoutTaxUnitPrice,
                amount = item.Amount,
                discount = item.Discount,
                discount_amount = item.DiscountAmount
            };
        }

        /// <summary>
        /// Reads a single result set straight into SupplierHaveItemDao with no joins and no paging.
        /// With both arguments null, both parameters are sent as null and the procedure alone
        /// decides what comes back.
        /// </summary>
        public async Task<List<SupplierHaveItemDao>> GetAllAsync(int? id = null ,int? haveId = null)
        {
            using (var db = Connection)
            {
                var result =(await db.QueryAsync<SupplierHaveItemDao>(SelectSoredProcedure, 
                new { id ,supplier_have_id = haveId }, commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }
    }
}
