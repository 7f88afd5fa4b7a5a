/*
 * Plain data holder for one department, with an id, name, description and optional company.
 */
using System;

namespace MiteNia.Paie.Dal.Dao
{
    /// <summary>
    /// Department of a company.
    /// </summary>
    public class DepartementDao
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Nullable, unlike FunctionDao.CompanyId, so a department may have no company set.
        /// </summary>
        public Guid? CompanyId { get; set; }
    }
}
