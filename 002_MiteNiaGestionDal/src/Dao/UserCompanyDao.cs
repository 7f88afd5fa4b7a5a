/*
 * Wraps a single company identifier, CompanyId, in its own record.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class UserCompanyDao
    {
        public Int32 CompanyId { get; set; }
    }
}
