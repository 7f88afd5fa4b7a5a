/*
 * Gives bank records the inherited repository behaviour and only names the insert, update, select
 * and delete stored procedures to call.
 */
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;

namespace MiteNia.Gestion.Dal.Repository
{
    public class BankRepository : Repository<BankDao>
    {
        public BankRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_bank_i";
            UpdateSoredProcedure = "ps_smg_bank_u";
            SelectSoredProcedure = "ps_smg_bank_s";
            DeleteSoredProcedure = "ps_smg_bank_d";
        }
    }
}
