/*
 * Dapper repository for a company's banks. It sets the CRUD procedure names and adds one lookup
 * that reads a company's banks through the select procedure.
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
    public class CompanyBankRepository : Repository<CompanyBankDao>, ICompanyBankRepository
    {
        public CompanyBankRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smp_company_bank_i";
            UpdateSoredProcedure = "ps_smp_company_bank_u";
            SelectSoredProcedure = "ps_smp_company_bank_s";
            DeleteSoredProcedure = "ps_smp_company_bank_d";
        }

        /// <summary>
        /// Reuses the ordinary select procedure but sends only CompanyId. All matching rows are
        /// returned as a list, which is empty when none match; the connection is disposed when the
        /// using block ends.
        /// </summary>
        public async Task<List<CompanyBankDao>> GetByCompanyIdAsync(Guid companyId)
        {
            using (var db = Connection)
            {
                return (await db.QueryAsync<CompanyBankDao>(
                   SelectSoredProcedure,
                          new
                          {
                              CompanyId = companyId
                          },
                   commandType: CommandType.StoredProcedure
                      )).ToList();
            }
        }
    }
}
