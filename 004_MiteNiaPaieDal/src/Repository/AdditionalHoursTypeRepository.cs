/*
 * Dapper repository for additional-hours types. It sets only the four CRUD procedure names and
 * leaves TableName and all query behaviour to the base Repository.
 */
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;
using Dapper;
using MiteNia.Common.Pattern;

namespace MiteNia.Paie.Dal.Repository
{
    public class AdditionalHoursTypeRepository : Repository<AdditionalHoursTypeDao>, IAdditionalHoursTypeRepository
    {
        public AdditionalHoursTypeRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smp_additional_hours_type_i";
            UpdateSoredProcedure = "ps_smp_additional_hours_type_u";
            SelectSoredProcedure = "ps_smp_additional_hours_type_s";
            DeleteSoredProcedure = "ps_smp_additional_hours_type_d";
        }
    }
}
