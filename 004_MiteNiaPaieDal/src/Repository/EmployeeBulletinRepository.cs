/*
 * Reads and writes payroll bulletin rows through stored procedures with Dapper. It builds on the
 * shared Repository base, which holds the connection and the create, update, select and delete
 * procedure names. The constructor fills those names, and Map flattens a bulletin into a parameter
 * object. The query methods multi-map joined rows into a bulletin with its employee, Cnss, period
 * and address objects attached. Each method takes Connection inside a using block, so the
 * connection is disposed when the call ends. Validation and edit flags are changed by separate
 * procedures, and the edit procedure receives its ids as a table-valued parameter.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.Utilities;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;
using MiteNia.Paie.Dal.Dao.Enum;

#endregion

namespace MiteNia.Paie.Dal.Repository
{
    public class EmployeeBulletinRepository : Repository<EmployeeBulletinDao>, IEmployeeBulletinRepository
    {
		#region private

		/// <summary>
		/// Procedure names for the operations outside the base CRUD set; each one is used by
		/// exactly one method below.
		/// </summary>
		private const string AnnualSelectSoredProcedure = "ps_smp_annual_employee_bulletin_s";        
        private const string IncomeTaxStateSoredProcedure = "ps_income_tax_state_s";
	    private const string ValidateSoredProcedure = "ps_smp_employee_bulletin_validate";
	    private const string NavigationSoredProcedure = "ps_smp_employee_bulletin_navigation";
		private const string EditStoredProcedure = "ps_smp_employee_bulletin_edit";
		#endregion

		public EmployeeBulletinRepository(string connectionString)
			: base(connectionString)
        {
            // These are settings on the base class; GetAllAsync below reads SelectSoredProcedure,
            // so the value set here decides which procedure it calls.
            TableName = "smp_employee_bulletin";
            CreateSoredProcedure = "ps_smp_employee_bulletin_i";
            UpdateSoredProcedure = "ps_smp_employee_bulletin_u";
            SelectSoredProcedure = "ps_smp_employee_bulletin_s";
            DeleteSoredProcedure = "ps_smp_employee_bulletin_d";
        }

		public override object Map(EmployeeBulletinDao item)
		{
			// Only the listed scalar properties go into the anonymous object, and the navigation
			// objects Employee, Cnss and Period are left out. A new DAO column must be added here
			// too if it is to be carried by this object.
			return new
			{
				item.Id,
				item.PeriodId,
				item.EmployeeId,
				item.StartDate,
				item.EndDate,
				item.IsValidated,
				item.IsEdited,
				item.NetSalary,
				item.GrossSalary,
				item.IncomeTax,
				item.TaxableNetSalary,
				item.TotalDeductions,
				item.SeniorityAmount,
				item.TotalWageShare,
				item.TotalEmployerContribution,
				item.NumberOfDays,
				item.ProfessionalAbatementFee,
				item.Bonus,
				item.Indemnity,
				item.SocialOrganization,
				item.HomeLoan,
				item.Advance,
				item.AdditionalHoursAmount,
				item.AdditionalHoursNumber,
				item.NumberOfHoursPerDay,		
				item.Round,
				item.BaseSalary,	
				item.FixSalary,
				item.NumberOfHolidayPeerMounths,
				item.PaymentType,
				item.Order,
				item.TaxableGrossSalary,
				item.Css,
				item.Etag,
				item.UnkownHolidays,
				item.ContratTypeId,
				item.CeilingFreshDeduction,
                item.HolidaysNumber,
                item.UnknownAbsence,
                item.WorkedHolidays,
                item.FamilyAllowanceDeduction
            };
		}

        public async Task<List<EmployeeBulletinDao>> GetAllAsync(Guid? bulletinId = null, Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null, PaymentTypeEnumDao? type = null, int? order = null, bool? validation = null, Guid? tagId = null)
        {
            using (IDbConnection db = Connection)
            {
                // Dapper splits each row into seven objects at columns named Id, its default
                // split, in the order of the type arguments. The select procedure must therefore
                // return bulletin, employee, Cnss, period, function, municipality and city columns
                // in that order. Each row yields one bulletin and rows are not merged. Null
                // filters are sent as database NULL.
                return (await db.QueryAsync<EmployeeBulletinDao, EmployeeDao, BulletinCnssDao,CompanyExercicePeriodDao, FunctionDao, MunicipalityDao,CityDao, EmployeeBulletinDao>(
                        SelectSoredProcedure,
                        (Bulletin, Employee, Cnss,Period,function,municipality,city) =>
                        {
                            Employee.Function = function;

                            // Municipality can be null, so City is attached only when a
                            // municipality exists. Employee is used without such a check, so every
                            // row must carry employee columns.
                            if (municipality != null)
                            {
                                municipality.City = city;
                            }
                            Employee.Municipality = municipality;
				            Bulletin.Employee = Employee;
                            Bulletin.Cnss = Cnss;                           
                            Bulletin.Period = Period;
                            return Bulletin;
                        },
                        new
                        {
                            bulletinId,
                            exerciceId,
                            periodId,
                            employeeId,
                            type,
                            order,
                            validation,
                            tagId
                        },
                        commandType: CommandType.StoredProcedure))
                    .ToList();
            }
        }

        public async Task<List<EmployeeBulletinDao>> GetAnnualByEmployeeAsync(Guid? employeeId, int? contractId, Guid? departementId, int? months, Guid? exerciceId, Guid? periodId, Guid? tagId)
	    {
		    using (IDbConnection db = Connection)
		    {
			    // Same multi-mapping, but this procedure must return columns in the order
			    // bulletin, Cnss, employee, municipality, which differs from GetAllAsync.
			    // Function, city and period are left unset on these results.
			    return (await db.QueryAsync<EmployeeBulletinDao, BulletinCnssDao, EmployeeDao,MunicipalityDao, EmployeeBulletinDao>(
					    AnnualSelectSoredProcedure,
					    (Bulletin, Cnss,Employee,Municipalicty) =>
					    {
						    Employee.Municipality = Municipalicty;
						    Bulletin.Employee = Employee;
							Bulletin.Cnss = Cnss;                           
						    return Bulletin;
					    },
					    new
					    {
						    employeeId,
						    months,
						    exerciceId,
						    contractId,
						    periodId,
						    departementId,
						    tagId
					    },
					    commandType: CommandType.StoredProcedure))
				    .ToList();
		    }
	    }


		public async Task<List<IncomeTaxStateDao>> GetIncomeTaxStateAsync(Guid? employeeId,int? contractId,Guid? exerciceId, Guid? periodId)
		{
			using (IDbConnection db = Connection)
			{
				// Maps each row by column name onto IncomeTaxStateDao with no joins; an empty
				// result gives an empty list.
				return (await db.QueryAsync<IncomeTaxStateDao>(
						IncomeTaxStateSoredProcedure,							
					new
					{
						employeeId,
						exerciceId,
						contractId,
						periodId
					},
					commandType: CommandType.StoredProcedure))
					.ToList();
			}
		}


	    public async Task ValidateAsync(Guid? bulletinId, bool? validate=true)
	    {
		    using (IDbConnection db = Connection)
		    {
			    // validate defaults to true and is passed as given, with null sent as database
			    // NULL. The affected-row count returned by ExecuteAsync is discarded.
			    await db.ExecuteAsync(		
				    ValidateSoredProcedure,
				    new
				    {
					    bulletinId,
					    validate                        
				    },
				    commandType: CommandType.StoredProcedure);
		    }
	    }


        /// <summary>
        /// récupérer la navigation du bulletin
        /// </summary>
	    public async Task<NavigationDao> GetNavigation( Guid? bulletinId=null)
	    {
		    using (IDbConnection db = Connection)
		    {
			    // FirstOrDefault keeps only the first row and returns null when the procedure
			    // returns no rows.
			    return (await db.QueryAsync<NavigationDao>(
					    NavigationSoredProcedure,
					    new
					    {
						    bulletinId
					    },
					    commandType: CommandType.StoredProcedure))
				    .FirstOrDefault();
		    }
	    }

	    public async Task EditAsync(Guid[] bulletinIds, bool? edit = true)
	    {
		    // Returns without touching the database when Utility.IsNullOrEmpty reports the array
		    // as null or empty.
		    if (Utility.IsNullOrEmpty(bulletinIds))
		    {
			    return;
		    }

		    using (var db = Connection)
		    {
			    var parameters = new DynamicParameters();
			    // Each id becomes one GuidItem row, so three ids give a three-row table, and
			    // repeated ids stay as separate rows. The table is sent as a table-valued
			    // parameter of database type GuidArray, so its columns must match that type's
			    // definition.
			    var bulletins = ObjectToDataTableConverter.ToDataTable(bulletinIds.Select(a => new GuidItem { Id = a }));
			    parameters.Add("@BulletinIds", bulletins.AsTableValuedParameter("GuidArray"));
			    // edit defaults to true and is forwarded as given, null included.
			    parameters.Add("@Edit", edit);
			    await db.ExecuteAsync(
				    EditStoredProcedure,
				    parameters,
				    commandType: CommandType.StoredProcedure);
		    }
	    }


	}
}
