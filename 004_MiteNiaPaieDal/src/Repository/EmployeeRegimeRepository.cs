/*
 * Sets up the generic repository for employee regimes by naming its create, update, select and
 * delete procedures; it sets no TableName and adds no methods of its own.
 */
#region

using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;

#endregion

namespace MiteNia.Paie.Dal.Repository
{
    public class EmployeeRegimeRepository : Repository<EmployeeRegimeDao>, IEmployeeRegimeRepository
    {
        public EmployeeRegimeRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smp_employee_regime_i";
            UpdateSoredProcedure = "ps_smp_employee_regime_u";
            SelectSoredProcedure = "ps_smp_employee_regime_s";
            DeleteSoredProcedure = "ps_smp_employee_regime_d";
        }
    }
}
