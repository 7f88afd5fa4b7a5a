/*
 * Handles audit entries through the four audit stored procedures. Map is overridden to project an
 * entry to an anonymous object of its seven fields, and GetAllAsync looks entries up by a type
 * string and a type id.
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
    public class AuditRepository : Repository<AuditDao>
    {
        public AuditRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_audit_i";
            UpdateSoredProcedure = "ps_smg_audit_u";
            SelectSoredProcedure = "ps_smg_audit_s";
            DeleteSoredProcedure = "ps_smg_audit_d";
        }

        /// <summary>
        /// Builds a new anonymous object from Id, Type, TypeId, Action, Content, Date and UserId. A
        /// property added to AuditDao is not carried by this projection unless it is listed here.
        /// </summary>
        public override object Map(AuditDao item)
        {
            return new
            {
                Id = item.Id,
                Type = item.Type,
                TypeId = item.TypeId,
                Action = item.Action,
                Content = item.Content,
                Date = item.Date,
                UserId = item.UserId,
            };
        }

        public async Task<List<AuditDao>> GetAllAsync( string type, int typeId)
        {
            using (IDbConnection db = Connection)
            {
                // typeId is a plain int, so the procedure always gets a number for TypeId, while
                // type may still be null.
                var result = await db.QueryAsync<AuditDao>(SelectSoredProcedure, new { Type = type, TypeId = typeId}, commandType: CommandType.StoredProcedure);
                db.Close();
                return result.ToList();
            }
        }
    }
}
