/*
 * Gives the base repository the four stored procedure names for shipping modes; every operation
 * comes from the base class unchanged.
 */
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using Dapper;

namespace MiteNia.Gestion.Dal.Repository
{
    public class ShippingModeRepository : Repository<ShippingModeDao>
    {
        public ShippingModeRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_shipping_mode_i";
            UpdateSoredProcedure = "ps_smg_shipping_mode_u";
            SelectSoredProcedure = "ps_smg_shipping_mode_s";
            DeleteSoredProcedure = "ps_smg_shipping_mode_d";
        }
    }
}
