/*
 * Gives stored-procedure access to social organization settings, adding a read filtered by profile
 * and a state report over a date range for one company.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;
using MiteNia.Paie.Dal.Dao.Enum;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository
{
  public class SettingSocialOrganizationRepository : Repository<SettingSocialOrganizationDao>, ISettingSocialOrganizationRepository
  {
    private const string StateStoredProcedure = "ps_smp_organization_states_s";

    public SettingSocialOrganizationRepository(string connectionString)
      : base(connectionString)
    {
      TableName = "smp_setting_social_organization";
      CreateSoredProcedure = "ps_smp_setting_social_organization_i";
      UpdateSoredProcedure = "ps_smp_setting_social_organization_u";
      SelectSoredProcedure = "ps_smp_setting_social_organization_s";
      DeleteSoredProcedure = "ps_smp_setting_social_organization_d";
    }
    
    /// <summary>
    /// Reuses the general select procedure, passing only profileId; a null id is sent to the
    /// procedure as is.
    /// </summary>
    public async Task<List<SettingSocialOrganizationDao>> GetAllByProfileAsync(Guid? profileId)
    {
      using (var db = Connection)
        return (await db.QueryAsync<SettingSocialOrganizationDao>(this.SelectSoredProcedure, new { profileId }, commandType: CommandType.StoredProcedure)).ToList();
    }

    /// <summary>
    /// Sends companyId, the from and to bounds and the two optional filters by name to the state
    /// procedure and returns the rows as a list; from and to are passed unchanged.
    /// </summary>
    public async Task<List<OrganisationsStateDao>> GetOrganisationsStatesAsync(
      Guid companyId, 
      DateTime from,
      DateTime to,
      Guid? organizmeId, 
      Guid? employeeId)
    {
      using (var db = Connection)
        return (await db.QueryAsync<OrganisationsStateDao>(StateStoredProcedure, new { companyId, from, to, organizmeId, employeeId }, commandType: CommandType.StoredProcedure)).ToList();
    }
  }
}
