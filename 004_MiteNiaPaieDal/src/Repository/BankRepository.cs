/*
 * Dapper repository for banks. It sets the table and CRUD procedure names and adds nothing to the
 * base Repository's behaviour.
 */
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;
using Dapper;
using MiteNia.Common.Pattern;

namespace MiteNia.Paie.Dal.Repository
{
    public class BankRepository : Repository<BankDao>, IBankRepository
    {
        public BankRepository(string connectionString) : base(connectionString)
        {
            TableName = "smp_ban";
            CreateSoredProcedure = "ps_smp_bank_i";
            UpdateSoredProcedure = "ps_smp_bank_u";
            SelectSoredProcedure = "ps_smp_bank_s";
            DeleteSoredProcedure = "ps_smp_bank_d";
        }
    }
}
