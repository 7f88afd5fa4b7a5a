/*
 * Handles counters through their four stored procedures and also checks whether a number is
 * already present for an exercise and company. The check procedure name lives in a static field,
 * which every constructor sets to the same value.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    public class CounterRepository : Repository<CounterDao>
    {
        /// <summary>
        /// Static, so one value is shared by all instances. It stays null until the first
        /// CounterRepository is constructed.
        /// </summary>
        private static string CheckSoredProcedure;

        public CounterRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_counter_i";
            UpdateSoredProcedure = "ps_smg_counter_u";
            SelectSoredProcedure = "ps_smg_counter_s";
            DeleteSoredProcedure = "ps_smg_counter_d";
            CheckSoredProcedure = "ps_smg_check_number";
        }

        public async Task<List<CounterDao>> GetAllAsync(ItemsEnumDao? typeId, int? exerciceId, int? companyId)
        {
            using (IDbConnection db = Connection)
            {
                // TypeId is a nullable enum, which Dapper sends as its underlying integer value,
                // or as null.
                var result = await db.QueryAsync<CounterDao>(SelectSoredProcedure, new { TypeId = typeId, ExerciceId = exerciceId, CompanyId = companyId }, commandType: CommandType.StoredProcedure);
                db.Close();
                return result.ToList();
            }
        }

        /// <summary>
        /// Calls the separate check procedure with the exercise, the company and the number. The
        /// answer depends on whether any row comes back.
        /// </summary>
        public async Task<bool> CheckNumberAsync(int? exerciceId, int? companyId, string number)
        {
            using (IDbConnection db = Connection)
            {
                var result = await db.QueryAsync<string>(CheckSoredProcedure, new { ExerciceId = exerciceId, CompanyId = companyId, Number = number }, commandType: CommandType.StoredProcedure);
                db.Close();
                // The returned strings are never examined: one or more rows give true and no rows
                // give false.
                return result != null && result.Any();
            }
        }
    }
}
