/*
 * Stores product attachments through four stored procedures named in the constructor. GetAllAsync
 * replaces the inherited list query with one filtered by product id. CreateAsync makes sure the
 * attachment has a Guid key, inserts it, and returns the key the procedure sends back.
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
    public class ProductAttachRepository : Repository<ProductAttachDao>
    {
        public ProductAttachRepository(string connectionString) : base(connectionString)
        {
            this.CreateSoredProcedure = "ps_smg_product_attach_i";
            this.UpdateSoredProcedure = "ps_smg_product_attach_u";
            this.SelectSoredProcedure = "ps_smg_product_attach_s";
            this.DeleteSoredProcedure = "ps_smg_product_attach_d";
        }

        /// <summary>
        /// Overrides the inherited GetAllAsync(int?) so the select procedure receives the value as
        /// productId. A null id reaches it as a database NULL.
        /// </summary>
        public override async Task<List<ProductAttachDao>> GetAllAsync(int? productId)
        {
            using (IDbConnection db = Connection)
            {
                var data = (await db
                    .QueryAsync<ProductAttachDao>(SelectSoredProcedure,new {productId},commandType:CommandType.StoredProcedure))
                    .ToList();
                db.Close();
                return data;
            }
        }

        public async Task<Guid> CreateAsync(ProductAttachDao model)
        {
            using (IDbConnection db = Connection)
            {
                // Guid.Empty is swapped for a fresh Guid, and a caller-supplied key is kept.
                // Either way, the model passed in holds the key afterwards.
                model.Id = model.Id == Guid.Empty ? Guid.NewGuid() : model.Id;
                // Parameters come from the inherited Map. If the procedure returns no row,
                // FirstOrDefault gives Guid.Empty.
                var result = (await db
                    .QueryAsync<Guid>(CreateSoredProcedure, Map(model), commandType: CommandType.StoredProcedure))
                    .FirstOrDefault();
                db.Close();
                return result;
            }
        }

    }
}
