/*
 * Sets up the generic repository for employee categories by naming its create, update, select and
 * delete stored procedures; unlike most repositories here it sets no TableName and adds no
 * methods.
 */
#region

using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;

#endregion

namespace MiteNia.Paie.Dal.Repository
{
    public class EmployeeCategoryRepository : Repository<EmployeeCategoryDao>, IEmployeeCategoryRepository
    {
        public EmployeeCategoryRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smp_employee_category_i";
            UpdateSoredProcedure = "ps_smp_employee_category_u";
            SelectSoredProcedure = "ps_smp_employee_category_s";
            DeleteSoredProcedure = "ps_smp_employee_category_d";
        }
    }
}
