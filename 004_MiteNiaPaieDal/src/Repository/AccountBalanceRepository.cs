/*
 * Dapper repository for account balance rows. The constructor fills in the table name and the CRUD
 * stored-procedure names used by the base Repository, plus one extra procedure for the journal
 * query. Both queries open the base Connection inside a using block, so it is disposed when the
 * query ends.
 */
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;
using System;
using System.Collections.Generic;
using Dapper;
using System.Data;
using System.Threading.Tasks;
using MiteNia.Common.Pattern;
using System.Linq;

namespace MiteNia.Paie.Dal.Repository
{
    public class AccountBalanceRepository : Repository<AccountBalanceDao>, IAccountBalanceRepository
    {
        /// <summary>
        /// Name of the journal procedure. It is assigned only in the constructor and read by
        /// GetJournalAccountAsync.
        /// </summary>
        private readonly string SelectJournalAccount;

        public AccountBalanceRepository(string connectionString) : base(connectionString)
        {
            TableName = "smp_account_balance";
            CreateSoredProcedure = "ps_smp_account_balance_i";
            UpdateSoredProcedure = "ps_smp_account_balance_u";
            SelectSoredProcedure = "ps_smp_account_balance_s";
            DeleteSoredProcedure = "ps_smp_account_balance_d";
            SelectJournalAccount = "ps_smp_journal_account_balance";
        }

        /// <summary>
        /// Overrides the base list query with a single BulletinId parameter; a null bulletinId is
        /// sent as a null parameter value.
        /// </summary>
        public override async Task<List<AccountBalanceDao>> GetAllAsync(Guid? bulletinId = null)
        {
            using (var db = Connection)
            {
                var data = await db.QueryAsync<AccountBalanceDao>(
                    SelectSoredProcedure,
                           new
                           {
                               BulletinId = bulletinId
                           },
                    commandType: CommandType.StoredProcedure
                       );
                return data.ToList();
            }
        }

        /// <summary>
        /// Sends four optional filters. It returns only the first row, or null when the procedure
        /// yields no rows; any further rows are dropped.
        /// </summary>
        public async Task<AccountBalanceDao> GetJournalAccountAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null, Guid? tagId= null)
        {
            using (var db = Connection)
            {
                var data = await db.QueryAsync<AccountBalanceDao>(
                   SelectJournalAccount,
                          new
                          {
                              ExerciceId = exerciceId,
                              PeriodId = periodId,
                              EmployeeId = employeeId,
                              TagId = tagId
                          },
                   commandType: CommandType.StoredProcedure
                      );
                return data.FirstOrDefault();
            }
        }
    }
}
