/*
 * Repository for legal statuses that adds nothing but the four procedure names, stored on the
 * inherited properties. Because it has no access modifier, the class is internal and visible only
 * within its own assembly.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System.Data.SqlClient;

namespace MiteNia.Gestion.Dal.Repository
{
    class LegalStatusRepository : Repository<LegalStatusDao>
    {
        public LegalStatusRepository(string connectionString) :base(connectionString)
        {
            this.CreateSoredProcedure = "ps_smg_legal_status_i";
            this.UpdateSoredProcedure = "ps_smg_legal_status_u";
            this.SelectSoredProcedure = "ps_smg_legal_status_s";
            this.DeleteSoredProcedure = "ps_smg_legal_status_d";
        }

    }
}
