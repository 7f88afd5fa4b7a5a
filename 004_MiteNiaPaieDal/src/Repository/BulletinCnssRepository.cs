/*
 * Dapper repository for CNSS bulletin lines. It narrows the parameters sent on writes through Map.
 * It reads either the lines of one period or a whole exercise's lines, each row carrying its
 * employee through Dapper multi-mapping.
 */
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;
using System;
using System.Collections.Generic;
using Dapper;
using System.Data;
using System.Threading.Tasks;
using MiteNia.Common.Pattern;
using System.Linq;

namespace MiteNia.Paie.Dal.Repository
{
    public class BulletinCnssRepository : Repository<BulletinCnssDao>, IBulletinCnssRepository
    {

        /// <summary>
        /// Procedure used for the exercise-wide read when no period is given.
        /// </summary>
        private readonly string SelectAnnualSoredProcedure;

        public BulletinCnssRepository(string connectionString) : base(connectionString)
        {
            TableName = "smp_bulletin_cnss";
            CreateSoredProcedure = "ps_smp_bulletin_cnss_i";
            UpdateSoredProcedure = "ps_smp_bulletin_cnss_u";
            SelectSoredProcedure = "ps_smp_bulletin_cnss_s";
            DeleteSoredProcedure = "ps_smp_bulletin_cnss_d";
            DeleteSoredProcedure = "ps_smp_bulletin_cnss_d";
            SelectAnnualSoredProcedure = "ps_smp_annual_bulletin_cnss_s";
        }

        /// <summary>
        /// Projects only the listed scalar columns, so the Employee object attached on reads is
        /// never part of the parameter set.
        /// </summary>
        public override object Map(BulletinCnssDao item)
        {
            return new
            {
                item.Id,
                item.BulletinId,
                item.ShortTermSalaryBenefit,
                item.LongTermSalaryBenefit,
                item.ShortTermEmployeeBenefit,
                item.LongTermEmployeeBenefit,
                item.FamilyAllowances,
                item.ProfessionalTraining,
                item.SalaryWithOutCeiling,
                item.Ceiling,
                item.JobLostSalaryTax,
                item.JobLostEmployerTax,
                item.AmoSolidarity,
                item.AmoWage,
                item.AmoEmployer,
                item.NumberOfDays
            };
        }

        /// <summary>
        /// periodId alone picks the procedure. For example, with periodId P and exerciceId E, only
        /// PeriodId = P is sent and E is ignored. With periodId null, the annual procedure gets
        /// ExerciceId = E, or null if E is also omitted.
        /// </summary>
        public async Task<List<BulletinCnssDao>> GetAllAsync(Guid? periodId, Guid? exerciceId = null)
        {
            using (var db = Connection)
            {
                if (periodId.HasValue)
                {
                    // Each row is split at the next column named Id: columns before it fill
                    // BulletinCnssDao, and the rest fill EmployeeDao, which is then attached as
                    // Cnss.Employee. The procedure must therefore return the employee columns
                    // after the CNSS columns, starting with an Id.
                    return (await db.QueryAsync<BulletinCnssDao, EmployeeDao, BulletinCnssDao>(
                    SelectSoredProcedure,
                    (Cnss, Employee) => { Cnss.Employee = Employee; return Cnss; },
                           new
                           {
                               PeriodId = periodId
                           },
                    splitOn: "Id",
                    commandType: CommandType.StoredProcedure
                       )).ToList();
                }
                else
                {
                    // Same split and attachment as the period read, but against the annual
                    // procedure with only ExerciceId as a parameter.
                    return (await db.QueryAsync<BulletinCnssDao, EmployeeDao, BulletinCnssDao>(
                   SelectAnnualSoredProcedure,
                   (Cnss, Employee) => { Cnss.Employee = Employee; return Cnss; },
                          new
                          {
                              ExerciceId = exerciceId
                          },
                   splitOn: "Id",
                   commandType: CommandType.StoredProcedure
                      )).ToList();
                }
                
            } 
        }
    }
}
