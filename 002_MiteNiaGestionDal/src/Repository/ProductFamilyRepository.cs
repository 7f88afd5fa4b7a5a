/*
 * Internal repository for product families, visible only within its assembly because the class has
 * no access modifier. Besides setting the four procedure names, it lists the families of one
 * company through the select procedure.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    class ProductFamilyRepository:Repository<ProductFamilyDao>
    {
        public ProductFamilyRepository(string connectionString) : base(connectionString)
        {
            this.CreateSoredProcedure = "ps_smg_product_family_i";
            this.UpdateSoredProcedure = "ps_smg_product_family_u";
            this.SelectSoredProcedure = "ps_smg_product_family_s";
            this.DeleteSoredProcedure = "ps_smg_product_family_d";
        }

        public async Task<List<ProductFamilyDao>> GetAllAsync(int companyId)
        {
            using (IDbConnection db = Connection)
            {
                // companyId is required, so each call hands the procedure a company to filter by.
                // The rows are buffered into a list before the connection is closed.
                var data = (await db
                   .QueryAsync<ProductFamilyDao>(SelectSoredProcedure,new { companyId}, commandType: CommandType.StoredProcedure)).
                   ToList();
                db.Close();
                return data;
            }
        }


    }
}
