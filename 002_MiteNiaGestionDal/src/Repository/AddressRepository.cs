/*
 * Reads and writes addresses through four stored procedures, whose names the constructor puts into
 * the inherited procedure fields. The extra GetAllAsync runs the select procedure with three
 * optional filters.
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
    public class AddressRepository : Repository<AddressDao>
    {
        public AddressRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_address_i";
            UpdateSoredProcedure = "ps_smg_address_u";
            SelectSoredProcedure = "ps_smg_address_s";
            DeleteSoredProcedure = "ps_smg_address_d";
        }

        public async Task<List<AddressDao>> GetAllAsync(int? id, int? customerId, int? supplierId)
        {
            using (IDbConnection db = Connection)
            {
                // Every filter is sent even when it is null, so the select procedure gets Id,
                // CustomerId and SupplierId on each call and decides how nulls narrow the rows.
                // The rows are buffered into a list before the connection is disposed.
                var result = await db.QueryAsync<AddressDao>(SelectSoredProcedure, new { Id = id, CustomerId = customerId, SupplierId = supplierId }, commandType: CommandType.StoredProcedure);
                db.Close();
                return result.ToList();
            }
        }
    }
}
