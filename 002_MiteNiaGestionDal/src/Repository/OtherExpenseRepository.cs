/*
 * Repository for other expenses that only assigns the insert, update, select and delete procedure
 * names. It declares no query of its own, so any data access goes through members inherited from
 * Repository<OtherExpenseDao>.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System.Data.SqlClient;
using static Dapper.SqlMapper;

namespace MiteNia.Gestion.Dal.Repository
{
    public class OtherExpenseRepository: Repository<OtherExpenseDao>
    {
        public OtherExpenseRepository(string connectionString) : base(connectionString)
        {
            this.CreateSoredProcedure = "ps_smg_other_expense_i";
            this.UpdateSoredProcedure = "ps_smg_other_expense_u";
            this.SelectSoredProcedure = "ps_smg_other_expense_s";
            this.DeleteSoredProcedure = "ps_smg_other_expense_d";
        }
    }
}
