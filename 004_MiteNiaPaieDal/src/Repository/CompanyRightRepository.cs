/*
 * Manages users' access rights to companies through stored procedures named in the constructor.
 * Map exposes the four stored columns of a right. GetAllAsync reads rights filtered by company and
 * user, and attaches the matching user and company objects to each right.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Dal.Repository.Interfaces;

namespace MiteNia.Paie.Dal.Repository
{
    public class CompanyRightRepository : Repository<CompanyRightDao>, ICompanyRightRepository
    {
        #region Constructor

        public CompanyRightRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smp_company_right_i";
            UpdateSoredProcedure = "ps_smp_company_right_u";
            SelectSoredProcedure = "ps_smp_company_right_s";
            DeleteSoredProcedure = "ps_smp_company_right_d";
        }
        #endregion

        #region Override method


        /// <summary>
        /// The User and Company objects set by GetAllAsync are not part of this projection; only
        /// their keys, CompanyId and UserId, are carried.
        /// </summary>
        public override object Map(CompanyRightDao item)
        {
            return new
            {
                item.Id,
                item.CompanyId,
                item.UserId,
                item.Access
            };
        }

        #endregion

        #region Public method

        /// <summary>
        /// Obtenir la liste des droits d'accès aux sociétés
        /// </summary>

        public async Task<List<CompanyRightDao>> GetAllAsync(Guid? companyId = null, Guid? userId = null)
        {
            using (var db = Connection)
            {
                // Each row is split into a right, a user and a company, in that order, at Dapper's
                // default Id split column, so the procedure's column order must match. Both
                // filters default to null and go to the procedure as database nulls.
                return (await db.QueryAsync<CompanyRightDao, UserDao, CompanyDao, CompanyRightDao>(SelectSoredProcedure, (right, user, company) =>
                {
                    // Guards against a null right segment. In that case the callback returns null,
                    // and ToList keeps that null entry in the list.
                    if (right != null)
                    {
                        right.User = user;
                        right.Company = company;
                    }
                    return right;
                },
                    new { @CompanyId = companyId, @UserId = userId },
                    commandType: CommandType.StoredProcedure)).ToList();
            }
        }
        #endregion

    }
}
