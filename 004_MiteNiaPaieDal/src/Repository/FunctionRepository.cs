/*
 * Repository for function records on the generic Repository base; the constructor names the table
 * and procedures, and the select is narrowed to a single company parameter by overriding the base
 * GetAllAsync.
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
    public class FunctionRepository : Repository<FunctionDao>, IFunctionRepository
    {
        #region Constructor
        public FunctionRepository(string connectionString)
        : base(connectionString)
        {
            TableName = "smp_function";
            CreateSoredProcedure = "ps_smp_function_i";
            UpdateSoredProcedure = "ps_smp_function_u";
            SelectSoredProcedure = "ps_smp_function_s";
            DeleteSoredProcedure = "ps_smp_function_d";
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Get function list
        /// </summary>
        /// <param name="companyId">Company ID</param>
        /// <returns>List of function</returns>
        public override async Task<List<FunctionDao>> GetAllAsync(Guid? companyId= null)
        {
            using (IDbConnection db = this.Connection)
            {
                // As an override, this version also runs when callers reach GetAllAsync through
                // the base type. Only CompanyId is sent to the select procedure, and calling with
                // no argument sends it as null. Each returned row becomes one FunctionDao.
                var myReturnValues = await
                    db.QueryAsync<FunctionDao>(this.SelectSoredProcedure,
                        new
                        {
                            CompanyId = companyId,
                        },
                        commandType: CommandType.StoredProcedure
                    );
                return myReturnValues.ToList();
            }
        }
        #endregion
    }
}
