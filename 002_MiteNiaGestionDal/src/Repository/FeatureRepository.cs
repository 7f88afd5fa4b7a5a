/*
 * Sets the four stored-procedure names for feature records; all data access runs through the base
 * class.
 */
using Dapper;

using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;

namespace MiteNia.Gestion.Dal.Repository
{
    public class FeatureRepository : Repository<FeatureDao>
    {
        public FeatureRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_feature_i";
            UpdateSoredProcedure = "ps_smg_feature_u";
            SelectSoredProcedure = "ps_smg_feature_s";
            DeleteSoredProcedure = "ps_smg_feature_d";
        }
    }
}
