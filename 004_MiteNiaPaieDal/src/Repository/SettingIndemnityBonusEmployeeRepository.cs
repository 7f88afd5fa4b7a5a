/*
 * Reads and writes the indemnity and bonus values recorded against payroll bulletins, and runs
 * extra lookups for exemptions, the indemnity journal and annual totals. The constructor sets the
 * usual four procedure names and three extra ones. The extra names are held in static properties,
 * so one constructor call fills them for all instances. GetAllAsync and GetAnnualIndemnitiesAsync
 * use Dapper multi-mapping to attach the linked SettingIndemnityBonusDao to each row. The other
 * two lookups map flat rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;

namespace MiteNia.Paie.Dal.Repository
{
    public class SettingIndemnityBonusEmployeeRepository : Repository<SettingIndemnityBonusEmployeeDao>,
        ISettingIndemnityBonusEmployeeRepository
    {
        /// <summary>
        /// Static, so this value is shared by every instance and rewritten by each constructor
        /// call. It stays null until the first instance is built.
        /// </summary>
        public static string SelectExemptSoredProcedure { get; set; }
        public static string SelectJournalIndemnitySoredProcedure { get; set; }
        public static string SelectAnnualIndemnitySoredProcedure { get; set; }

        /// <summary>
        /// Projects only Id, BulletinId, IndemnityBonusId, Value and IsActivated into an anonymous
        /// object. The nested SettingIndemnityBonus object is not part of it.
        /// </summary>
        public override object Map(SettingIndemnityBonusEmployeeDao item)
        {
            return new
            {
                Id = item.Id,
                BulletinId = item.BulletinId,
                IndemnityBonusId = item.IndemnityBonusId,
                Value = item.Value,
                IsActivated = item.IsActivated
            };
        }

        public SettingIndemnityBonusEmployeeRepository(string connectionString) : base(connectionString)
        {
            TableName = "smp_setting_indemnity_bonus_employee";
            SelectAnnualIndemnitySoredProcedure = "ps_smp_annual_indemnity_bonus_employee_s";
            SelectJournalIndemnitySoredProcedure = "ps_smp_journal_indemnities";
            CreateSoredProcedure = "ps_smp_setting_indemnity_bonus_employee_i";
            UpdateSoredProcedure = "ps_smp_setting_indemnity_bonus_employee_u";
            SelectSoredProcedure = "ps_smp_setting_indemnity_bonus_employee_s";
            DeleteSoredProcedure = "ps_smp_setting_indemnity_bonus_employee_d";
            SelectExemptSoredProcedure = "ps_smp_annual_employee_exempt_s";
        }


        /// <summary>
        /// Sends bulletinId, employeeId and periodId, each optional, to the select procedure. Each
        /// result row is split where the bonus columns begin, at a column named Id, and the mapping
        /// lambda joins the two halves.
        /// </summary>
        public async Task<List<SettingIndemnityBonusEmployeeDao>> GetAllAsync(Guid? bulletinId = null, Guid? employeeId = null, Guid? periodId = null)
        {
            var result = new List<SettingIndemnityBonusEmployeeDao>();
            using (var db = Connection)
            {
                result = (await db.QueryAsync<SettingIndemnityBonusEmployeeDao, SettingIndemnityBonusDao, SettingIndemnityBonusEmployeeDao>(
                    SelectSoredProcedure,
                    (SettingIndemnityBonusEmployee, SettingIndemnityBonus) =>
                    {
                        // Each row yields its own employee object with its bonus attached.
                        // Duplicates are not merged, so one employee entry per returned row comes
                        // back.
                        SettingIndemnityBonusEmployee.SettingIndemnityBonus = SettingIndemnityBonus;
                        return SettingIndemnityBonusEmployee;
                    }, new {bulletinId, employeeId, periodId},
                    splitOn: "Id",
                    commandType: System.Data.CommandType.StoredProcedure)).ToList();
            }

            return result;
        }

        /// <summary>
        /// Runs the exemption procedure with employeeId and exerciceId and maps each row to an
        /// ExemptDao. It depends on the static procedure name that the constructor sets.
        /// </summary>
        public async Task<List<ExemptDao>> GetExempts(Guid? employeeId, Guid? exerciceId)
        {
            var result = new List<ExemptDao>();
            using (var db = Connection)
            {
                result = (await db.QueryAsync<ExemptDao>(SelectExemptSoredProcedure,
                    new {employeeId, exerciceId},
                    commandType: System.Data.CommandType.StoredProcedure)).ToList();
            }

            return result;
        }


        /// <summary>
        /// Passes exerciceId, bulletinId, periodId and tagId, all defaulting to null, to the
        /// journal procedure. Dapper binds parameters by name, so their order in the anonymous
        /// object does not matter.
        /// </summary>
        public async Task<List<JournalIndemnityDao>> GetJournalIndemnitiesAsync(Guid? exerciceId = null,
            Guid? periodId = null, Guid? bulletinId = null, Guid? tagId = null)
        {
            var result = new List<JournalIndemnityDao>();
            using (var db = Connection)
            {
                result = (await db.QueryAsync<JournalIndemnityDao>(
                    SelectJournalIndemnitySoredProcedure, new {exerciceId, bulletinId, periodId, tagId},
                    commandType: System.Data.CommandType.StoredProcedure)).ToList();
            }

            return result;
        }
        
        
        /// <summary>
        /// Uses the same split-on-Id multi-mapping as GetAllAsync, but with the annual procedure
        /// and the exerciceId, employeeId and periodId filters.
        /// </summary>
        public async Task<List<SettingIndemnityBonusEmployeeDao>> GetAnnualIndemnitiesAsync(Guid? exerciceId = null,
            Guid? periodId = null, Guid? employeeId = null)
        {
            var result = new List<SettingIndemnityBonusEmployeeDao>();
            using (var db = Connection)
            {
                result = (await db.
                    QueryAsync<SettingIndemnityBonusEmployeeDao, SettingIndemnityBonusDao, SettingIndemnityBonusEmployeeDao>(
                        SelectAnnualIndemnitySoredProcedure, 
                        (SettingIndemnityBonusEmployee, SettingIndemnityBonus) =>
                    {
                        SettingIndemnityBonusEmployee.SettingIndemnityBonus = SettingIndemnityBonus;
                        return SettingIndemnityBonusEmployee;
                    },
                    new {exerciceId, employeeId, periodId}, 
                        splitOn : "Id",
                        commandType: System.Data.CommandType.StoredProcedure)).ToList();
            }

            return result;
        }
    }
}
