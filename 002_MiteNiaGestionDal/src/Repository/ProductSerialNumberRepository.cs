/*
 * Wraps the product serial number procedures for Dapper. The constructor hands the four procedure
 * names to the shared Repository base. GetAllAsync runs the select procedure on a connection it
 * takes from the base and disposes. It returns the rows as a list, filtered by number.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    /// <summary>
    /// Repository for product serial numbers, backed by the ps_smg_product_serial_number procedures.
    /// </summary>
    public class ProductSerialNumberRepository : Repository<ProductSerialNumberDao>
    {
        /// <summary>
        /// The connection string goes straight to the base. This constructor only chooses which
        /// procedures the base and GetAllAsync call.
        /// </summary>
        public ProductSerialNumberRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_product_serial_number_i";
            UpdateSoredProcedure = "ps_smg_product_serial_number_u";
            SelectSoredProcedure = "ps_smg_product_serial_number_s";
            DeleteSoredProcedure = "ps_smg_product_serial_number_d";
        }

        /// <summary>
        /// With a null number every serial number is returned.
        /// </summary>
        public async Task<List<ProductSerialNumberDao>> GetAllAsync(string number)
        {
            // Each call takes its own Connection. The using block disposes it even if the query
            // throws, so the Close below runs only on success.
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<ProductSerialNumberDao>(SelectSoredProcedure, new
                {
                    Number = number
                }, commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }
    }
}
