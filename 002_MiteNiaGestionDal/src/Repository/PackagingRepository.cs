/*
 * Repository for packagings that only fills in the insert, update, select and delete procedure
 * names. All of its behaviour is inherited from Repository<PackagingDao>.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System.Data.SqlClient;

namespace MiteNia.Gestion.Dal.Repository
{
    public class PackagingRepository :Repository<PackagingDao>
    {        
        public PackagingRepository(string connectionString) : base(connectionString)
        {
            this.CreateSoredProcedure = "ps_smg_packaging_i";
            this.UpdateSoredProcedure = "ps_smg_packaging_u";
            this.SelectSoredProcedure = "ps_smg_packaging_s";
            this.DeleteSoredProcedure = "ps_smg_packaging_d";
        }
        
    }
}
