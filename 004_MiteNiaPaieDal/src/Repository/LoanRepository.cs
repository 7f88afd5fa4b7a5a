/*
 * Data access for loans on the generic Repository base. The constructor names the table and stored
 * procedures. Map supplies the loan's properties, including the repayment fields such as number of
 * months, monthly amount and start date. GetAllAsync calls the select procedure with id, employee,
 * refund-state and bulletin values.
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
    /// <summary>
    /// LoanRepository
    /// </summary>
    public class LoanRepository : Repository<LoanDao>, ILoanRepository
    {
        /// <summary>
        /// Declared before the constructor but an ordinary override; the returned object holds
        /// these twelve properties and nothing else, so a new LoanDao property stays out until
        /// added here.
        /// </summary>
        public override object Map(LoanDao item)
        {
            return new
            {
                item.Id
                ,
                item.EmployeeId
                ,
                item.Date
                ,
                item.Amount
                ,
                item.Rest
                ,
                item.IsRefunded
                ,
                item.TypeId
                ,
                item.NumberOfMonths
                ,
                item.Monthly
                ,
                item.StartDate
                ,
                item.IsAutomatic
                ,
                item.ExcludeThisMonths
            };
        }
        #region Constructor
        public LoanRepository(string connectionString)
        : base(connectionString)
        {
            TableName = "smp_loan";
            CreateSoredProcedure = "ps_smp_loan_i";
            UpdateSoredProcedure = "ps_smp_loan_u";
            SelectSoredProcedure = "ps_smp_loan_s";
            DeleteSoredProcedure = "ps_smp_loan_d";
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Get loan list
        /// </summary>
        /// <param name="id">Id of Loan</param>
        /// <param name="employeeId">Id of employee</param>
        /// <param name="notRefunded">Include loan that is not refunded</param>
        /// <param name="bulletinId">ID of bulltetin</param>
        /// <returns>List of searched loans</returns>
        public async Task<List<LoanDao>> GetAllAsync
                 (
                    Guid? id,
                    Guid? employeeId,
                    bool? notRefunded,
                    Guid? bulletinId

                 )
        {
            using (IDbConnection db = Connection)
            {
                // The parameter names come from the anonymous object's member names, here written
                // in camel case (id, employeeId, notRefunded, bulletinId), so renaming a member
                // changes the name sent to the procedure. None of the four arguments has a
                // default, so callers pass all of them, null included. Each returned row becomes
                // one LoanDao.
                var myReturnValues = await db.QueryAsync<LoanDao>(
                                            SelectSoredProcedure,
                                            new
                                            {
                                                id = id,
                                                employeeId = employeeId,
                                                notRefunded = notRefunded,
                                                bulletinId = bulletinId
                                            },
                                            commandType: CommandType.StoredProcedure
                                        );

                return myReturnValues.ToList();
            }
        }

        #endregion
    }
}
