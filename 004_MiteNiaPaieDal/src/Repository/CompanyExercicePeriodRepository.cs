/*
 * Dapper repository for the periods of a company exercise. Map limits writes to four columns. The
 * list query filters by exercise and by whether the period is the current one.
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
using MiteNia.Paie.Dal.Dao.Enum;

namespace MiteNia.Paie.Dal.Repository
{
    public class CompanyExercicePeriodRepository : Repository<CompanyExercicePeriodDao>, ICompanyExercicePeriodRepository
    {
        public CompanyExercicePeriodRepository(string connectionString) : base(connectionString)
        {
            TableName = "smp_company_exercice_period";
            CreateSoredProcedure = "ps_smp_company_exercice_period_i";
            UpdateSoredProcedure = "ps_smp_company_exercice_period_u";
            SelectSoredProcedure = "ps_smp_company_exercice_period_s";
            DeleteSoredProcedure = "ps_smp_company_exercice_period_d";
        }

        /// <summary>
        /// Only Id, ExerciceId, Months and IsCurrent are exposed as parameters, so any other
        /// property on the DAO is never sent.
        /// </summary>
        public override object Map(CompanyExercicePeriodDao item)
        {
            return new
            {
                item.Id,
                item.ExerciceId,
                item.Months,
                item.IsCurrent
            };
        }

        /// <summary>
        /// exerciceId must be passed positionally, though it may be null. current defaults to null,
        /// and both are sent unchanged as ExerciceId and IsCurrent, leaving the meaning of null to
        /// the procedure.
        /// </summary>
        public async Task<List<CompanyExercicePeriodDao>> GetAllAsync(Guid? exerciceId, bool? current = null)
        {
            using (var db = Connection)
            {
                var data = await db.QueryAsync<CompanyExercicePeriodDao>(
                    SelectSoredProcedure,
                           new
                           {
                               ExerciceId = exerciceId,
                               IsCurrent = current
                           },
                    commandType: CommandType.StoredProcedure
                       );

                // The query result is materialized into a list before the connection is disposed
                // at the end of the using block.
                return data.ToList();
            }
        }
    }
}
