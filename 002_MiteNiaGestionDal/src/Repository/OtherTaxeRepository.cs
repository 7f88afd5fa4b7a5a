/*
 * Repository for OtherTaxeDao records that only sets the four stored procedure names. It has no
 * methods of its own, so every operation comes from the inherited Repository base with these
 * names.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System.Data.SqlClient;
using static Dapper.SqlMapper;

namespace MiteNia.Gestion.Dal.Repository
{
    public class OtherTaxeRepository : Repository<OtherTaxeDao>
    {  
        public OtherTaxeRepository(string connectionString) : base(connectionString)
        {
            this.CreateSoredProcedure = "ps_smg_other_taxe_i";
            this.UpdateSoredProcedure = "ps_smg_other_taxe_u";
            this.SelectSoredProcedure = "ps_smg_other_taxe_s";
            this.DeleteSoredProcedure = "ps_smg_other_taxe_d";
        }

    }
}
