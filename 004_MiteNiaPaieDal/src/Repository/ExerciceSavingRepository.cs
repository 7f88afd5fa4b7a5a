/*
 * Repository for exercice saving records on the generic Repository base; the constructor names the
 * table and procedures, and GetAllByExerciceAsync reuses the select procedure with a single
 * ExerciceId parameter.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MiteNia.Paie.Dal.Repository
{
    /// <summary>
    /// ExerciceSavingRepository Repository
    /// </summary>
    public class ExerciceSavingRepository : Repository<ExerciceSavingDao>, IExerciceSavingRepository
    {
        #region Constructor
        public ExerciceSavingRepository(string connectionString)
        : base(connectionString)
        {
            TableName = "smp_exercice_saving";
            CreateSoredProcedure = "ps_smp_exercice_saving_i";
            UpdateSoredProcedure = "ps_smp_exercice_saving_u";
            SelectSoredProcedure = "ps_smp_exercice_saving_s";
            DeleteSoredProcedure = "ps_smp_exercice_saving_d";
        }
        #endregion

        #region Methods
        public async System.Threading.Tasks.Task<List<ExerciceSavingDao>> GetAllByExerciceAsync(Guid? exerciceId = null)
        {
            using (IDbConnection db = this.Connection)
            {
                // Called with no argument, the procedure receives a null ExerciceId, and the
                // result depends on how the procedure treats it. Rows map by column name onto
                // ExerciceSavingDao and come back as a list, empty when none are returned.
                var myReturnValues = await
                    db.QueryAsync<ExerciceSavingDao>(this.SelectSoredProcedure,
                        new
                        {
                            ExerciceId = exerciceId,
                        },
                        commandType: CommandType.StoredProcedure
                    );
                return myReturnValues.ToList();
            }
        }
        #endregion
    }
}
