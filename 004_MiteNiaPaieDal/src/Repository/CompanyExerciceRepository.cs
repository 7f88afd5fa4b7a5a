/*
 * Reads the exercises of a company through stored procedures whose names the constructor stores on
 * properties inherited from the generic Repository base. The single query method runs the select
 * procedure with two optional filters and turns Dapper's result into a list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Dal.Repository.Interfaces;

namespace MiteNia.Paie.Dal.Repository
{
    public class CompanyExerciceRepository : Repository<CompanyExerciceDao>, ICompanyExerciceRepository
    {
        #region Constructor

        public CompanyExerciceRepository(string connectionString)
            : base(connectionString)
        {
            // The table and procedure names live on inherited properties, and GetAllByCompanyAsync
            // reads SelectSoredProcedure, so this assignment must happen before that call.
            TableName = "smp_company_exercice";
            CreateSoredProcedure = "ps_smp_company_exercice_i";
            UpdateSoredProcedure = "ps_smp_company_exercice_u";
            SelectSoredProcedure = "ps_smp_company_exercice_s";
            DeleteSoredProcedure = "ps_smp_company_exercice_d";
        }
        #endregion

        #region Public method

        /// <summary>
        /// Obtenir la liste des exercices d'une société
        /// </summary>
        public async Task<List<CompanyExerciceDao>> GetAllByCompanyAsync(Guid? companyId, bool? current)
        {
            using (var db = Connection)
            {
                // Dapper turns the anonymous object's properties companyId and current into
                // procedure parameters with the same names, and a null value for either is sent as
                // a database null.
                return (await db.QueryAsync<CompanyExerciceDao>(SelectSoredProcedure,
                    new { companyId, current },
                    commandType: CommandType.StoredProcedure)).ToList();
            }
        }

        #endregion

    }
}
