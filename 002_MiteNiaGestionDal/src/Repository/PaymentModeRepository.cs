/*
 * Repository for payment modes that only assigns the four stored procedure names. It has no
 * members of its own beyond the constructor.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System.Data.SqlClient;

namespace MiteNia.Gestion.Dal.Repository
{
    public class PaymentModeRepository : Repository<PaymentModeDao>
    {
        public PaymentModeRepository(string connectionString) : base(connectionString)
        {
            this.CreateSoredProcedure = "ps_smg_payment_mode_i";
            this.UpdateSoredProcedure = "ps_smg_payment_mode_u";
            this.SelectSoredProcedure = "ps_smg_payment_mode_s";
            this.DeleteSoredProcedure = "ps_smg_payment_mode_d";
        }

    }
}
