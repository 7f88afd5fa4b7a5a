/*
 * Reads and writes contacts through the four contact stored procedures. It adds a select filtered
 * by contact id, customer id or supplier id, each of which is optional.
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
    public class ContactRepository : Repository<ContactDao>
    {
        public ContactRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_contact_i";
            UpdateSoredProcedure = "ps_smg_contact_u";
            SelectSoredProcedure = "ps_smg_contact_s";
            DeleteSoredProcedure = "ps_smg_contact_d";
        }

        public async Task<List<ContactDao>> GetAllAsync(int? id, int? customerId, int? supplierId)
        {
            using (IDbConnection db = Connection)
            {
                // All three filters are sent on every call, null or not, and the rows are mapped
                // flat into ContactDao, with no related objects attached.
                var result = await db.QueryAsync<ContactDao>(SelectSoredProcedure, new { Id = id, CustomerId = customerId, SupplierId = supplierId }, commandType: CommandType.StoredProcedure);
                db.Close();
                return result.ToList();
            }
        }
    }
}
