/*
 * Data access for loan refund records on the generic Repository base. The constructor names the
 * table and procedures, Map gives the record's properties, and GetAllAsync calls the select
 * procedure with loan and bulletin values.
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
    /// LoanRefundRepository
    /// </summary>
    public class LoanRefundRepository : Repository<LoanRefundDao>, ILoanRefundRepository
    {
        #region Constructor
        public LoanRefundRepository(string connectionString)
        : base(connectionString)
        {
            TableName = "smp_loan_refund";
            CreateSoredProcedure = "ps_smp_loan_refund_i";
            UpdateSoredProcedure = "ps_smp_loan_refund_u";
            SelectSoredProcedure = "ps_smp_loan_refund_s";
            DeleteSoredProcedure = "ps_smp_loan_refund_d";
        }
        #endregion
        /// <summary>
        /// Only these six properties are carried in the returned object; a property added to
        /// LoanRefundDao stays out until named here.
        /// </summary>
        public override object Map(LoanRefundDao item)
        {
            return new
            {
                item.Id
                ,
                item.LoanId
                ,
                item.BulletinId
                ,
                item.Amount
                ,
                item.Date
                ,
                item.Observation
            };
        }
        #region Public methods

        public async System.Threading.Tasks.Task<List<LoanRefundDao>> GetAllAsync(Guid? loanId =null, Guid? bulletinId=null)
        {
            using (IDbConnection db = this.Connection)
            {
                // Both arguments default to null and are sent as LoanId and BulletinId, so a call
                // with no arguments sends two null parameters. Each returned row becomes one
                // LoanRefundDao.
                var myReturnValues = await
                    db.QueryAsync<LoanRefundDao>(this.SelectSoredProcedure,
                        new
                        {
                            LoanId = loanId,
                            BulletinId=bulletinId
                        },
                        commandType: CommandType.StoredProcedure
                    );
                return myReturnValues.ToList();
            }
        }
        #endregion
    }
}
