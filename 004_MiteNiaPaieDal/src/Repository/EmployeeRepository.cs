/*
 * Reads and writes employee records through SQL Server stored procedures called with Dapper, on
 * top of the generic Repository base. The constructor names the table and the create, update,
 * select and delete procedures for that base. GetAllAsync rebuilds each employee with its
 * function, department, payment method and municipality (with city) from one joined result. The
 * other queries return employees without a bulletin, a navigation record or an employee's tag ids.
 * AddTags replaces an employee's tags one procedure call at a time, while TagsBulkInsert hands a
 * batch of tag rows to a bulk helper without deleting anything first. Each method takes a
 * connection from the base Connection property and disposes it before returning.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Common.Utilities;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Dal.Repository.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MiteNia.Paie.Dal.Repository
{
    /// <summary>
    /// Point d'accès aux données des employés.
    /// </summary>
    public class EmployeeRepository : Repository<EmployeeDao>, IEmployeeRepository
    {
        #region Stored Procedure Names
        /// <summary>
        /// Private procedure names used only by this class; GetTags and AddTags use the three tag
        /// procedures.
        /// </summary>
        private const string SelectSoredProcedureWithOutBulletin = "ps_smp_employee_wtihout_bulletin_s";
        private const string NavigationSoredProcedure = "ps_smp_employee_navigation";
        private const string GetTagSoredProcedure = "ps_smp_employee_sel_tag_s";
        private const string AddTagSoredProcedure = "ps_smp_employee_sel_tag_i";
        private const string DeleteTagSoredProcedure = "ps_smp_employee_sel_tag_d";
        #endregion

        #region Constructor
        public EmployeeRepository(string connectionString)
        : base(connectionString)
        {
            // Besides serving the base Repository, the select procedure named here is the one
            // GetAllAsync calls, so its result columns must fit the six-part multi-map layout
            // there.
            TableName = "smp_employee";
            CreateSoredProcedure = "ps_smp_employee_i";
            UpdateSoredProcedure = "ps_smp_employee_u";
            SelectSoredProcedure = "ps_smp_employee_s";
            DeleteSoredProcedure = "ps_smp_employee_d";
        }
        #endregion

        /// <summary>
        /// Returns an anonymous object holding only the listed employee properties. The navigation
        /// objects that GetAllAsync attaches (Municipality, Function, PaymentMethod, Departement)
        /// are not included. A property added to EmployeeDao stays out of this object until it is
        /// named here.
        /// </summary>
        public override object Map(EmployeeDao item)
        {
            return new
            {
                item.Id,
                item.Number,
                item.FirstName,
                item.LastName,
                item.AdresseLine1,
                item.AdresseLine2,
                item.MunicipalityId,
                item.Zip,
                item.Phone,
                item.FunctionId,
                item.BirthDate,
                item.EntryDate,
                item.IssuedDate,
                item.ContratTypeId,
                item.Nationality,
                item.CIN,
                item.CNSS,
                item.PoliceNumber,
                item.CENumber,
                item.PPRNumber,
                item.SexeId,
                item.FamilySituationId,
                item.ChildrenNumber,
                item.DeductionsNumber,
                item.PaymentTypeId,
                item.IsTimetable,
                item.Seniority,
                item.Allowances,
                item.Email,
                item.Mobile,
                item.Fax,
                item.ProfessionalAbatementFee,
                item.DepartementId,
                item.CompanyId,
                item.TaxIdentifier,
                item.SettingProfileId,
                item.NetSalary,
                item.GrossSalary,
                item.BaseSalary,
                item.BankId,
                item.Agency,
                item.Account,
                item.Domicile,
                item.PaymentMethodId,
                item.PaymentDay,
                item.SituationId,
                item.PhotoUrl,
                item.ReleaseDate,
                item.Etag,
                item.NumberOfHolidayPeerMounths,
                item.RegimeId
            };
        }

        /// <summary>
        /// Get list of employees
        /// </summary>
        /// <param name="keyWords">words for searching on employee</param>
        /// <param name="companyId">Company ID</param>
        /// <param name="employeeId">Employee ID</param>
        /// <param name="contractId">Contrat ID</param>
        /// <param name="departementId"> ID of the departement </param>
        /// <param name="functionId"> ID of function </param>
        /// <returns>List of employees</returns>
        public async System.Threading.Tasks.Task<List<EmployeeDao>> GetAllAsync
                 (
                    string keyWords = null,
                    Guid? companyId = null,
                    Guid? employeeId = null,
                    int? contractId = null,
                    Guid? departementId = null,
                    Guid? functionId = null,
                    EmployeeSituationEnumDao? situationId = null
                )
        {
            using (IDbConnection db = Connection)
            {
                // Dapper multi-mapping cuts each row into six objects in the order employee,
                // function, departement, payment method, municipality, city. By default it splits
                // at each column named Id, so the procedure must return the groups in that order
                // with Id first in each. A group whose Id column is null arrives as a null object.
                // The situation enum is sent as its underlying integer value.
                var myReturnValues = await db.QueryAsync<EmployeeDao, FunctionDao, DepartementDao, PaymentMethodDao, MunicipalityDao, CityDao, EmployeeDao>(
                                            SelectSoredProcedure,
                                            (Employee, Function, Departement, PaymentMethod, Municipality, City) =>
                                            {
                                                // City is attached only when a municipality was
                                                // mapped; with none, the employee gets a null
                                                // Municipality and the city object is dropped.
                                                // Function, PaymentMethod and Departement are
                                                // assigned as mapped, null included.
                                                if (Municipality != null)
                                                    Municipality.City = City;
                                                Employee.Municipality = Municipality;
                                                Employee.Function = Function;
                                                Employee.PaymentMethod = PaymentMethod;
                                                Employee.Departement = Departement;
                                                return Employee;
                                            },
                                            new
                                            {
                                                KeyWords = keyWords,
                                                CompanyId = companyId,
                                                EmployeeId = employeeId,
                                                ContractId = contractId,
                                                DepartementId = departementId,
                                                FunctionId = functionId,
                                                SituationId = situationId
                                            },
                                            commandType: CommandType.StoredProcedure
                                        ); 
                // One employee is produced per result row, so a procedure returning several rows
                // for the same employee yields that employee several times.
                return myReturnValues.ToList();
            }
        }

        /// <summary>
        /// Get list of employees
        /// </summary>
        /// <param name="periodId">Period ID</param>
        /// <param name="type">Payment type</param>
        /// <param name="order">Period number</param>
        /// <param name="companyId">Company ID</param>
        /// <returns>List of employees without bulletin</returns>
        public async System.Threading.Tasks.Task<List<EmployeeDao>> GetAllWithOutBulletinAsync
                 (
                    Guid? periodId = null,
                    PaymentTypeEnumDao? type = null,
                    int? order = null,
                    Guid? companyId = null
                )
        {
            using (IDbConnection db = Connection)
            {
                // Single-type query: each row becomes one EmployeeDao with no navigation objects
                // attached, and the Type enum is sent as its underlying integer value.
                var myReturnValues = await db.QueryAsync<EmployeeDao>(
                                            SelectSoredProcedureWithOutBulletin,
                                            new
                                            {
                                                PeriodId = periodId,
                                                Type = type,
                                                Order = order,
                                                CompanyId = companyId
                                            },
                                            commandType: CommandType.StoredProcedure
                                        );
                return myReturnValues.ToList();
            }
        }

        /// <summary>
        /// Get navigation model for employee
        /// </summary>
        /// <param name="employeeId"> Id of employee</param>
        /// <returns>Navigation model of the employee</returns>
        public async System.Threading.Tasks.Task<NavigationDao> GetNavigation(Guid? employeeId = null)
        {
            using (IDbConnection db = Connection)
            {
                var myReturnValues = await db.QueryAsync<NavigationDao>(
                                            NavigationSoredProcedure,
                                            new { EmployeeId = employeeId },
                                            commandType: CommandType.StoredProcedure
                                        );
                // Keeps only the first row the procedure returns and yields null when it returns
                // none, so callers must handle a null navigation.
                return myReturnValues.FirstOrDefault();
            }
        }

        /// <summary>
        /// Assign list of tag to employee
        /// </summary>
        /// <param name="employeeId"> Employee Id</param>
        /// <param name="tags">List of tag ID</param>
        /// <returns>No return</returns>
        public async System.Threading.Tasks.Task AddTags(Guid employeeId, Guid[] tags)
        {
            using (IDbConnection db = Connection)
            {
                // The delete runs first, so the employee's final tag set equals tags rather than
                // growing; passing null or an empty array leaves the employee with no tags.
                await db.ExecuteAsync(
                    DeleteTagSoredProcedure,
                    new
                    {
                        EmployeeId = employeeId
                    },
                    commandType: CommandType.StoredProcedure
                );
                if (tags != null && tags.Any())
                {
                    // Makes one awaited procedure call per tag on the same connection, and
                    // duplicate ids are each sent. Every call is a separate command with no
                    // transaction passed, so if one insert fails, the delete and the earlier
                    // inserts have already taken effect.
                    foreach (Guid tag in tags)
                    {
                        await db.ExecuteAsync(
                                AddTagSoredProcedure,
                                new
                                {
                                    EmployeeId = employeeId,
                                    TagId = tag
                                },
                                commandType: CommandType.StoredProcedure
                                );
                    }
                }
            }
        }

        /// <summary>
        /// Get list of tag by employee
        /// </summary>
        /// <param name="employeeId">employee Id</param>
        /// <returns>List of tag</returns>
        public async System.Threading.Tasks.Task<Guid[]> GetTags(Guid employeeId)
        {
            using (IDbConnection db = Connection)
            {
                IEnumerable<Guid> tags = await db.QueryAsync<Guid>(
                                    GetTagSoredProcedure,
                                    new
                                    {
                                        EmployeeId = employeeId
                                    },
                                    commandType: CommandType.StoredProcedure
                                );
                // Each row's single column is read as a Guid; an employee with no tags gives an
                // empty array.
                return tags.ToArray();
            }
        }

        /// <summary>
        /// Assign employee tags
        /// </summary>
        /// <param name="tags">List of tags of employee</param>
        public async System.Threading.Tasks.Task TagsBulkInsert(IEnumerable<EmployeeSelTag> tags)
        {
            using (IDbConnection db = Connection)
            {
               // The cast throws InvalidCastException unless Connection is a SqlConnection. Unlike
               // AddTags, no delete runs first, and the table name goes straight to the helper
               // instead of through the tag procedures.
               await BulkInsertHelper.BulkInsert((System.Data.SqlClient.SqlConnection)db, tags, "smp_employee_sel_tag");
            }

        }
    }
}
