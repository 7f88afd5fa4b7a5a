/*
 * Keeps the links between one user and the companies they may open. The links live behind three
 * stored procedures run through Dapper. A caller reads them with GetAllByUserAsync, adds one link
 * per CreateAsync call and removes them all with DeleteByUserAsync. Together these let a user's
 * company set be rebuilt. Each call opens and disposes its own connection.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    /// <summary>
    /// Links between a user account and companies, backed by the ps_smg_user_company procedures.
    /// </summary>
    public class UserCompanyRepository : Repository<UserCompanyDao>
    {
        /// <summary>
        /// This class assigns no update procedure name. Its own methods only create, read and
        /// delete links.
        /// </summary>
        public UserCompanyRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_user_company_i";
            SelectSoredProcedure = "ps_smg_user_company_s";
            DeleteSoredProcedure = "ps_smg_user_company_d";
        }

        /// <summary>
        /// Lists every link row for one user id. If the user has no links, the result is an empty
        /// list.
        /// </summary>
        public async Task<List<UserCompanyDao>> GetAllByUserAsync(int userId)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<UserCompanyDao>(SelectSoredProcedure, new
                {
                    UserId = userId
                }, commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }

        /// <summary>
        /// Adds a single user-company pair. The affected-row count from ExecuteAsync is discarded,
        /// so a duplicate pair or an unknown id shows up only if the procedure raises an error.
        /// </summary>
        public async Task CreateAsync(int userId, int companyId)
        {
            using (IDbConnection db = Connection)
            {
                await db.ExecuteAsync(CreateSoredProcedure, new
                {
                    UserId = userId,
                    CompanyId = companyId
                }, commandType: CommandType.StoredProcedure);
                db.Close();
            }
        }

        /// <summary>
        /// Removes every company link of the account.
        /// </summary>
        public async Task DeleteByUserAsync(int userId)
        {
            using (IDbConnection db = Connection)
            {
                // Only UserId is passed, so every link of that account goes in one call. The
                // CreateAsync calls that follow then rebuild the account's set, one company at a
                // time.
                await db.ExecuteAsync(DeleteSoredProcedure, new
                {
                    UserId = userId
                }, commandType: CommandType.StoredProcedure);
                db.Close();
            }
        }
    }
}
