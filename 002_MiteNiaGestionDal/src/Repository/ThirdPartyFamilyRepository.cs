/*
 * Sets the four stored procedure names for third-party families and adds one lookup that runs the
 * select procedure filtered by an optional family type.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using System.Data;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace MiteNia.Gestion.Dal.Repository
{
    public class ThirdPartyFamilyRepository : Repository<ThirdPartyFamilyDao>
    {
        public ThirdPartyFamilyRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_third_party_family_i";
            UpdateSoredProcedure = "ps_smg_third_party_family_u";
            SelectSoredProcedure = "ps_smg_third_party_family_s";
            DeleteSoredProcedure = "ps_smg_third_party_family_d";
        }
        /// <summary>
        /// Dapper sends the enum as its underlying integer; a null typeId is sent as a null
        /// parameter, and which rows come back then is up to the procedure.
        /// </summary>
        public async Task<List<ThirdPartyFamilyDao>> GetAllAsync(ThirdPartyFamilyTypeEnumDao? typeId)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<ThirdPartyFamilyDao>(SelectSoredProcedure, new
                {
                    TypeId = typeId
                }, commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }
    }
}
