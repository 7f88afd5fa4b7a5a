/*
 * Dapper repository for cities. It sets only the four CRUD procedure names and relies entirely on
 * the base Repository.
 */
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;
using Dapper;
using MiteNia.Common.Pattern;

namespace MiteNia.Paie.Dal.Repository
{
    public class CityRepository : Repository<CityDao>, ICityRepository
    {
        public CityRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smp_city_i";
            UpdateSoredProcedure = "ps_smp_city_u";
            SelectSoredProcedure = "ps_smp_city_s";
            DeleteSoredProcedure = "ps_smp_city_d";
        }
    }
}
