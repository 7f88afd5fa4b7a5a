/*
 * Sets the user stored procedure names and adds a lookup that passes a login string to the select
 * procedure and returns every row it yields as a list.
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
    public class UserRepository : Repository<UserDao>
    {
        public UserRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_user_i";
            UpdateSoredProcedure = "ps_smg_user_u";
            SelectSoredProcedure = "ps_smg_user_s";
            DeleteSoredProcedure = "ps_smg_user_d";
        }
        /// <summary>
        /// An overload, not an override; login is sent unchanged, so a null value reaches the
        /// procedure as a null parameter.
        /// </summary>
        public async Task<List<UserDao>> GetAllAsync(string login)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<UserDao>(SelectSoredProcedure, new
                {
                    Login = login,
                }, commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }
    }
}
