/*
 * Stores attachments that are linked to an item of a given type, through four stored procedures.
 * CreateAsync gives the attachment a Guid key before inserting it and returns the key the
 * procedure sends back. GetAllAsync lists the attachments for one item id and item type.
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

namespace MiteNia.Gestion.Dal.Repository
{
    public class ItemAttachRepository : Repository<ItemAttachDao>
    {
        public ItemAttachRepository(string connectionString) : base(connectionString)
        {
            this.SelectSoredProcedure = "ps_smg_item_attach_s";
            this.CreateSoredProcedure = "ps_smg_item_attach_i";
            this.UpdateSoredProcedure = "ps_smg_item_attach_u";
            this.DeleteSoredProcedure = "ps_smg_item_attach_d";
        }

        public async Task<Guid> CreateAsync(ItemAttachDao model)
        {
            using (IDbConnection db = Connection)
            {
                // A caller-supplied Id is kept, while Guid.Empty is replaced with a new Guid. The
                // caller's model keeps that assigned value after the call.
                model.Id = model.Id == Guid.Empty ? Guid.NewGuid() : model.Id;
                // Parameters come from the inherited Map. FirstOrDefault yields Guid.Empty if the
                // procedure returns no row.
                var result = (await db
                    .QueryAsync<Guid>(CreateSoredProcedure, Map(model), commandType: CommandType.StoredProcedure))
                    .FirstOrDefault();
                db.Close();
                return result;
            }
        }


        public async Task<List<ItemAttachDao>> GetAllAsync(int? itemId, ItemsEnumDao type)
        {
            using (IDbConnection db = Connection)
            {
                // Dapper sends the type enum as its underlying integer value.
                var data = (await db
                  .QueryAsync<ItemAttachDao>(SelectSoredProcedure, new
                  {
                      itemId,
                      type
                  }, commandType: CommandType.StoredProcedure))
                  .ToList();
                db.Close();

                return data;
            }
        }

    }
}
