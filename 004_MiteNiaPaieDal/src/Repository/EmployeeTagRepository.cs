/*
 * Repository for employee tag records that adds no behavior of its own; its constructor only names
 * the table and the insert, update, select and delete procedures the generic Repository base uses
 * for EmployeeTagDao.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;

namespace MiteNia.Paie.Dal.Repository
{
    /// <summary>
    /// EmployeeTag repository
    /// </summary>
    public class EmployeeTagRepository : Repository<EmployeeTagDao>, IEmployeeTagRepository
    {
        #region Constructor
        public EmployeeTagRepository(string connectionString)
        : base(connectionString)
        {
            TableName = "smp_employee_tag";
            CreateSoredProcedure = "ps_smp_employee_tag_i";
            UpdateSoredProcedure = "ps_smp_employee_tag_u";
            SelectSoredProcedure = "ps_smp_employee_tag_s";
            DeleteSoredProcedure = "ps_smp_employee_tag_d";
        }
        #endregion
    }
}
