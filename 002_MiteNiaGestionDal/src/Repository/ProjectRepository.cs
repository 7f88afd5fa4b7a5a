/*
 * Gives ProjectDao the generic Repository behaviour by naming the four stored procedures it uses
 * for create, update, select and delete.
 */
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;

namespace MiteNia.Gestion.Dal.Repository
{
    public class ProjectRepository : Repository<ProjectDao>
    {
        public ProjectRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_project_i";
            UpdateSoredProcedure = "ps_smg_project_u";
            SelectSoredProcedure = "ps_smg_project_s";
            DeleteSoredProcedure = "ps_smg_project_d";
        }
    }
}
