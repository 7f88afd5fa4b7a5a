/*
 * Reads departments through the stored procedures named in the constructor. The overridden
 * GetAllAsync narrows the select to one company.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;

namespace MiteNia.Paie.Dal.Repository
{
    public class DepartementRepository : Repository<DepartementDao>, IDepartementRepository
    {
        #region Constructor

        public DepartementRepository(string connectionString)
            : base(connectionString)
        {
            TableName = "smp_departement";
            CreateSoredProcedure = "ps_smp_departement_i";
            UpdateSoredProcedure = "ps_smp_departement_u";
            SelectSoredProcedure = "ps_smp_departement_s";
            DeleteSoredProcedure = "ps_smp_departement_d";
        }
        #endregion


        #region Public method

        /// <summary>
        /// Obtenir la liste des départements
        /// </summary>
        public override async Task<List<DepartementDao>> GetAllAsync(Guid? companyId = null)
        {
            using (var db = Connection)
            {
                // The optional Guid parameter of this override is named companyId, so Dapper sends
                // it under that name rather than as Id. A null value goes to the procedure as a
                // database null, and the procedure decides what rows that yields.
                return (await db.QueryAsync<DepartementDao>(SelectSoredProcedure,
                    new { companyId },
                    commandType: CommandType.StoredProcedure)).ToList();
            }
        }
        #endregion

    }
}
