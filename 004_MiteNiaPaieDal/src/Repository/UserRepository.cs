/*
 * Gives stored-procedure access to users and adds a read filtered by login; no TableName is set
 * here.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository
{
  public class UserRepository : Repository<UserDao>, IUserRepository
  {
    public UserRepository(string connectionString) 
      : base(connectionString)
    {
      CreateSoredProcedure = "ps_smp_user_i";
      UpdateSoredProcedure = "ps_smp_user_u";
      SelectSoredProcedure = "ps_smp_user_s";
      DeleteSoredProcedure = "ps_smp_user_d";
    }

    public async Task<List<UserDao>> GetAllAsync(string login)
    {
      using (var db = Connection)
      {
        // The general select procedure receives only login; the rows are copied into a list before
        // the connection is closed, so the result stays usable after disposal.
        var result= (await db.QueryAsync<UserDao>(SelectSoredProcedure, new { login }, commandType: CommandType.StoredProcedure)).ToList();

        db.Close();

        return result;
      }
    }
  }
}
