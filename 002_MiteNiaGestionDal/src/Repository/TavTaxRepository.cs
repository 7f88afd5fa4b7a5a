/*
 * Configures the generic Repository for TavTaxDao with only its four stored procedure names; it
 * adds no query of its own.
 */
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;

namespace MiteNia.Gestion.Dal.Repository
{
    public class TavTaxRepository : Repository<TavTaxDao>
    {
        public TavTaxRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_tav_tax_i";
            UpdateSoredProcedure = "ps_smg_tav_tax_u";
            SelectSoredProcedure = "ps_smg_tav_tax_s";
            DeleteSoredProcedure = "ps_smg_tav_tax_d";
        }
    }
}
