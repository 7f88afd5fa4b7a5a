/*
 * Reads and writes the per-bulletin social organization settings through stored procedures run
 * with Dapper, and offers two extra reads: the social journal and the annual social figures. The
 * constructor names the table and every procedure. Each query opens its own connection from the
 * base class, disposes it on return and copies the rows into a list. Two of the reads join each
 * setting to its social organization row in one pass.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository
{
  public class SettingSocialOrganizationEmployeeRepository : Repository<SettingSocialOrganizationEmployeeDao>, ISettingSocialOrganizationEmployeeRepository
  {
    /// <summary>
    /// Static, so shared by every instance; each constructor writes the same procedure names into
    /// them.
    /// </summary>
    private static string SelectJournalSocials;
    private static string SelectAnnualSocials;

    public SettingSocialOrganizationEmployeeRepository(string connectionString)
      : base(connectionString)
    {
      TableName = "smp_setting_social_organization_employee";
      CreateSoredProcedure = "ps_smp_setting_social_organization_employee_i";
      UpdateSoredProcedure = "ps_smp_setting_social_organization_employee_u";
      SelectSoredProcedure = "ps_smp_setting_social_organization_employee_s";
      DeleteSoredProcedure = "ps_smp_setting_social_organization_employee_d";
      SelectAnnualSocials = "ps_smp_annual_social_organization_employee_s";
      SelectJournalSocials = "ps_smp_journal_socials";
    }

    /// <summary>
    /// Projects an item onto its six stored values, leaving out the nested
    /// SettingSocialOrganization object.
    /// </summary>
    public override object Map(SettingSocialOrganizationEmployeeDao item) => new { item.Id, item.SocialOrganizationId, item.BulletinId, item.SalaryShare, item.EmployerContribution, item.IsActivated };

    public override async Task<List<SettingSocialOrganizationEmployeeDao>> GetAllAsync(Guid? bulletinId = null)
    {
      // Dapper multi-mapping splits each result row into the two objects at the next column named
      // Id by default, then the lambda attaches the organization to its setting; a null bulletinId
      // is still passed to the procedure.
      using (var db = Connection)
        return (await db.QueryAsync<SettingSocialOrganizationEmployeeDao, SettingSocialOrganizationDao, SettingSocialOrganizationEmployeeDao>(SelectSoredProcedure, (settingSocialOrganizationEmployee, settingSocialOrganization) =>
        {
          settingSocialOrganizationEmployee.SettingSocialOrganization = settingSocialOrganization;
          return settingSocialOrganizationEmployee;
        }, new { bulletinId }, commandType: CommandType.StoredProcedure)).ToList();
    }

    public async Task<List<JournalSocialDao>> GetJournalSocialsAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? bulletinId = null, Guid? tagId = null)
    {
      // Dapper binds parameters by name, so their order in the anonymous object need not match the
      // method signature.
      using (var db = Connection)
        return (await db.QueryAsync<JournalSocialDao>(SelectJournalSocials, new { exerciceId, bulletinId, periodId, tagId }, commandType: CommandType.StoredProcedure)).ToList();
    }

    public async Task<List<SettingSocialOrganizationEmployeeDao>> GetAnnualSocialsAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null)
    {
      using (var db = Connection)
        return (await db.QueryAsync<SettingSocialOrganizationEmployeeDao, SettingSocialOrganizationDao, SettingSocialOrganizationEmployeeDao>(SelectAnnualSocials, (settingSocialOrganizationEmployee, settingSocialOrganization) =>
        {
          settingSocialOrganizationEmployee.SettingSocialOrganization = settingSocialOrganization;
          return settingSocialOrganizationEmployee;
        }, new { exerciceId, employeeId, periodId }, commandType: CommandType.StoredProcedure)).ToList();
    }
  }
}
