/*
 * Pages through customer records, each joined with its legal status and its parent customer, and
 * maps a customer to write-procedure parameters. GetByAsync passes optional id, keyword, company,
 * enabled, type and parent filters with an offset and size. It reads two result sets in order,
 * first the joined rows and then one pagination row, and replaces that row's page and size with
 * the caller's.
 */
using System;
using System.Threading.Tasks;
using System.Data;
using System.Linq;

using Dapper;

using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using System.Collections.Generic;

namespace MiteNia.Gestion.Dal.Repository
{
    public class CustomerRepository : Repository<CustomerDao>
    {
        public CustomerRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_customer_i";
            UpdateSoredProcedure = "ps_smg_customer_u";
            SelectSoredProcedure = "ps_smg_customer_s";
            DeleteSoredProcedure = "ps_smg_customer_d";
        }

        /// <summary>
        /// Builds the parameter object whose property names become Dapper parameter names. Amounts
        /// such as credit_granted, total_due and credit_available are sent as the DAO holds them;
        /// nothing here derives them.
        /// </summary>
        public override object Map(CustomerDao item) => new
        {
            id = item.Id,
            name = item.Name,
            number = item.Number,
            legal_status_id = item.LegalStatusId,
            trade_register = item.TradeRegister,
            taxe_identifier = item.TaxIdentifier,
            cnss = item.CNSS,
            capital = item.Capital,
            bank_id = item.BankId,
            agency = item.Agency,
            account = item.Account,
            domicile = item.Domicile,
            accounting_account = item.AccountingAccount,
            is_enabled = item.IsEnabled,
            date = item.Date,
            phone = item.Phone,
            mobile = item.Mobile,
            fax = item.Fax,
            email = item.Email,
            observation = item.Observation,
            company_id = item.CompanyId,
            web_site = item.WebSite,
            patent = item.Patent,
            family_id = item.FamilyId,
            is_exempt = item.IsExempt,
            grant_credit = item.GrantCredit,
            credit_granted = item.CreditGranted,
            total_due = item.TotalDue,
            credit_available = item.CreditAvailable,
            ice = item.ICE,
            commercial_id = item.CommercialId,
            type = item.Type,
            parent_id = item.ParentId,
        };

        public async Task<PaginatedResult<CustomerDao>> GetByAsync(
            int? id = null,
            string keyword = null,
            int? companyId = null,
            bool? enabled = null,
            ThirdTypeEnumDao? type = null,
            int? parentId = null,
            int page = 1,
            int size = 200)
        {
            var result = new PaginatedResult<CustomerDao>();

            using (IDbConnection db = Connection)
            {
                // type is a nullable enum, which Dapper sends as its underlying integer value or
                // as a database null. offset is (page - 1) * size, so page 2 of 200 skips 200.
                var data = new
                {
                    id,
                    company_id = companyId,
                    keyword,
                    enabled,
                    type,
                    parent_id = parentId,
                    offset = (page - 1) * size,
                    size = size,
                };

                var output = await db.QueryMultipleAsync(SelectSoredProcedure, data, null, null, CommandType.StoredProcedure);

                // The third type is CustomerDao again: columns after the third "id" fill a second
                // customer used as the parent. Each of the three sections must begin with an id
                // column.
                result.List = output.Read<CustomerDao, LegalStatusDao, CustomerDao, CustomerDao>((customer, legalStatus, parent) =>
                {
                    customer.LegalStatus = legalStatus;
                    customer.Parent = parent;
                    return customer;
                }, "id", true).ToList();
                // The pagination row is read only after the list, as the grid reader requires;
                // ReadSingle throws unless exactly one row is present.
                result.Pagination = output.ReadSingle<PaginationDao>();
                result.Pagination.Page = page;
                result.Pagination.Size = size;

                db.Close();

                return result;
            }
        }
    }
}
