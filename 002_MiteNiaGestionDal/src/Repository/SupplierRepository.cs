/*
 * Reads and writes suppliers through four stored procedure names held in members inherited from
 * the Repository base. Map copies the supplier's scalar fields into an anonymous object, and
 * GetByCompanyAsync runs the select procedure once, reading supplier rows joined with their legal
 * status and then a single total count.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    public class SupplierRepository : Repository<SupplierDao>
    {
        public SupplierRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_supplier_i";
            UpdateSoredProcedure = "ps_smg_supplier_u";
            SelectSoredProcedure = "ps_smg_supplier_s";
            DeleteSoredProcedure = "ps_smg_supplier_d";
        }
        /// <summary>
        /// LegalStatus itself is not included; only LegalStatusId is.
        /// </summary>
        public override object Map(SupplierDao item)
        {
            return new
            {
                item.Id,
                item.Number,
                item.Name,
                item.LegalStatusId,
                item.TradeRegister,
                item.TaxIdentifier,
                item.CNSS,
                item.Capital,
                item.BankId,
                item.Agency,
                item.Account,
                item.Domicile,
                item.AccountingAccount,
                item.IsEnabled,
                item.Date,
                item.Phone,
                item.Mobile,
                item.Fax,
                item.Email,
                item.Observation,
                item.CompanyId,
                item.WebSite,
                item.Patent,
                item.FamilyId,
                item.ICE
            };
        }
        /// <summary>
        /// page counts from 1: page 2 with size 50 sends Skip 50 and Take 50, and page 1 sends Skip
        /// 0.
        /// </summary>
        public async Task<PaginatedResult<SupplierDao>> GetByCompanyAsync(int? id = null, string keyword = null, int? companyId = null, int page = 1, int size = 200)
        {
            var result = new PaginatedResult<SupplierDao>();
            using (IDbConnection db = Connection)
            {
                var multiReader = await db.QueryMultipleAsync(SelectSoredProcedure,
                     new
                     {
                         Id = id,
                         CompanyId = companyId,
                         Keyword = keyword,
                         Skip = (page - 1) * size,
                         Take = size
                     }

                     , commandType: CommandType.StoredProcedure);
                // Each row is cut at the id column that starts the legal status part, and that
                // part is attached to its supplier before the supplier is returned.
                result.List = multiReader.Read<SupplierDao, LegalStatusDao, SupplierDao>(
                          (Supplier, LegalStatus) =>
                          {
                              Supplier.LegalStatus = LegalStatus;
                              return Supplier;
                          }, "id").ToList();
                // Unlike the supplier payment read, the total comes back as a bare int and a new
                // PaginationDao is built around it; ReadSingle throws if that set does not hold
                // exactly one row.
                result.Pagination = new PaginationDao()
                {
                    Total = multiReader.ReadSingle<int>(),
                    Page = page,
                    Size = size
                };
                db.Close();
                return result;
            }
        }
    }
}
