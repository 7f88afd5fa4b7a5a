/*
 * Repository for payment conditions that only stores the four stored procedure names on the
 * inherited properties. Reading and writing are left entirely to members inherited from the
 * Repository base.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System.Data.SqlClient;
using static Dapper.SqlMapper;

namespace MiteNia.Gestion.Dal.Repository
{
    public class PaymentConditionRepository : Repository<PaymentConditionDao>
    {
        public PaymentConditionRepository(string connectionString) : base(connectionString)
        {
            this.CreateSoredProcedure = "ps_smg_payment_condition_i";
            this.UpdateSoredProcedure = "ps_smg_payment_condition_u";
            this.SelectSoredProcedure = "ps_smg_payment_condition_s";
            this.DeleteSoredProcedure = "ps_smg_payment_condition_d";
        }
    }
}
