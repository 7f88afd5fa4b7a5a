/*
 * Reads and writes municipality rows through stored procedures. The constructor stores the names
 * of the insert, update, select and delete procedures in inherited properties. GetAllByCityAsync
 * runs the select procedure filtered by city on a connection it disposes when done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;

namespace MiteNia.Paie.Dal.Repository
{
    public class MunicipalityRepository : Repository<MunicipalityDao>, IMunicipalityRepository
    {
        public MunicipalityRepository(string connectionString) : base(connectionString)
        {
            // All four procedure names are set here, so they are in place before any member of the
            // instance runs a query.
            CreateSoredProcedure = "ps_smp_municipality_i";
            UpdateSoredProcedure = "ps_smp_municipality_u";
            SelectSoredProcedure = "ps_smp_municipality_s";
            DeleteSoredProcedure = "ps_smp_municipality_d";
        }

        /// <summary>
        /// Projects only Id, Code, Name and CityId into an anonymous object, so no other
        /// MunicipalityDao property appears in it.
        /// </summary>
        public override object Map(MunicipalityDao item)
        {
            return new {Id = item.Id, Code = item.Code, Name = item.Name, CityId = item.CityId};
        }

        /// <summary>
        /// Passes one parameter named cityId, and Dapper sends a null value as a database null.
        /// </summary>
        public async Task<List<MunicipalityDao>> GetAllByCityAsync(Guid? cityId)
        {
            var result = new List<MunicipalityDao>();
            using (var db = Connection)
            {
                result = (await db.QueryAsync<MunicipalityDao>(SelectSoredProcedure,
                    new {cityId},
                    commandType: System.Data.CommandType.StoredProcedure)).ToList();
            }

            return result;
        }
    }
}
