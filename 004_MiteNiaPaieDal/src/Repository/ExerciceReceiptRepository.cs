/*
 * Repository for exercice receipt records on the generic Repository base; the constructor names
 * the table and procedures, and GetAllByExerciceAsync reuses the select procedure with a single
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
    /// ExerciceReceiptRepository Repository
    /// </summary>
    public class ExerciceReceiptRepository : Repository<ExerciceReceiptDao>, IExerciceReceiptRepository
    {
        #region Constructor
        public ExerciceReceiptRepository(string connectionString)
        : base(connectionString)
        {
            TableName = "smp_exercice_receipt";
            CreateSoredProcedure = "ps_smp_exercice_receipt_i";
            UpdateSoredProcedure = "ps_smp_exercice_receipt_u";
            SelectSoredProcedure = "ps_smp_exercice_receipt_s";
            DeleteSoredProcedure = "ps_smp_exercice_receipt_d";
        }
        #endregion

        #region Methods
        public async System.Threading.Tasks.Task<List<ExerciceReceiptDao>> GetAllByExerciceAsync(Guid? exerciceId)
        {
            using (IDbConnection db = this.Connection)
            {
                // exerciceId has no default, so callers must pass it, null included. Only
                // ExerciceId is sent, and each returned row maps by column name onto one
                // ExerciceReceiptDao. The list is empty when the procedure returns no rows.
                var myReturnValues = await
                    db.QueryAsync<ExerciceReceiptDao>(this.SelectSoredProcedure,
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
