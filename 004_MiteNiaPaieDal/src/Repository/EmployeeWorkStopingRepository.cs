/*
 * Data access for employee work-stoping records on the generic Repository base, with the table and
 * procedure names set in the constructor. Map gives the record's property set. GetAllAsync calls
 * the select procedure with company, employee, bulletin and situation values and attaches the
 * related employee to each record.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MiteNia.Paie.Dal.Repository
{
    /// <summary>
    /// EmployeeWorkStoping Repository
    /// </summary>
    public class EmployeeWorkStopingRepository : Repository<EmployeeWorkStopingDao>, IEmployeeWorkStopingRepository
    {
        #region Constructor
        public EmployeeWorkStopingRepository(string connectionString)
        : base(connectionString)
        {
            TableName = "smp_employee_work_stoping";
            CreateSoredProcedure = "ps_smp_employee_work_stoping_i";
            UpdateSoredProcedure = "ps_smp_employee_work_stoping_u";
            SelectSoredProcedure = "ps_smp_employee_work_stoping_s";
            DeleteSoredProcedure = "ps_smp_employee_work_stoping_d";
        }
        #endregion
        #region Methods

        /// <summary>
        /// Lists only the record's own properties; the Employee object that GetAllAsync attaches is
        /// not included, and a new property of EmployeeWorkStopingDao stays out until named here.
        /// </summary>
        public override object Map(EmployeeWorkStopingDao item)
        {
            return new
            {
                item.Id
                ,
                item.EmployeeId
                ,
                item.SituationId
                ,
                item.StartDate
                ,
                item.ExpectedDate
                ,
                item.DeclarationDate
                ,
                item.EndDate
                ,
                item.Observation
                ,
                item.BulletinId
            };
        }

        public async System.Threading.Tasks.Task<List<EmployeeWorkStopingDao>> GetAllAsync(Guid? companyId, Guid? employeeId=null, Guid? bulletinId = null, int? situationId = null)
        {
            using (IDbConnection db = Connection)
            {

                // Each row is split at its second column named Id into the stoping record and its
                // employee, so the procedure must return the record's columns first. One record
                // comes back per row. companyId has no default, so callers always pass it, null
                // included.
                var myReturnValues = await db.QueryAsync<EmployeeWorkStopingDao, EmployeeDao, EmployeeWorkStopingDao>(
                 SelectSoredProcedure, (stop, Employee) => {                     
                    stop.Employee = Employee;                
                    return stop;
                },
                        new
                        {
                            CompanyId = companyId,
                            EmployeeId =employeeId,
                            BulletinId=bulletinId,
                            SituationId = situationId
                        },
                        commandType: CommandType.StoredProcedure
                    );

                return myReturnValues.ToList();
            }
        }

        #endregion
    }
}
