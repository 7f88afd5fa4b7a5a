/*
 * Configures the generic Repository for UnitDao with just its four stored procedure names and adds
 * no methods of its own.
 */
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;

namespace MiteNia.Gestion.Dal.Repository
{
    public class UnitRepository : Repository<UnitDao>
    {
        public UnitRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_unit_i";
            UpdateSoredProcedure = "ps_smg_unit_u";
            SelectSoredProcedure = "ps_smg_unit_s";
            DeleteSoredProcedure = "ps_smg_unit_d";
        }
    }
}
