/*
 * Repository for exercice stock option records on the generic Repository base; the constructor
 * names the table and procedures, and GetAllByExerciceAsync reuses the select procedure with a
 * single ExerciceId parameter.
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
    /// ExerciceStockOptionRepository Repository
    /// </summary>
    public class ExerciceStockOptionRepository : Repository<ExerciceStockOptionDao>, IExerciceStockOptionRepository
    {
        #region Constructor
        public ExerciceStockOptionRepository(string connectionString)
        : base(connectionString)
        {
            TableName = "smp_exercice_stock_option";
            CreateSoredProcedure = "ps_smp_exercice_stock_option_i";
            UpdateSoredProcedure = "ps_smp_exercice_stock_option_u";
            SelectSoredProcedure = "ps_smp_exercice_stock_option_s";
            DeleteSoredProcedure = "ps_smp_exercice_stock_option_d";
        }
        #endregion

        #region Methods
        public async System.Threading.Tasks.Task<List<ExerciceStockOptionDao>> GetAllByExerciceAsync(Guid? exerciceId = null)
        {
            using (IDbConnection db = this.Connection)
            {
                // Called with no argument, the procedure receives a null ExerciceId, and the
                // result depends on how the procedure treats it. Rows map by column name onto
                // ExerciceStockOptionDao and come back as a list, empty when none are returned.
                var myReturnValues = await
                    db.QueryAsync<ExerciceStockOptionDao>(this.SelectSoredProcedure,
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
