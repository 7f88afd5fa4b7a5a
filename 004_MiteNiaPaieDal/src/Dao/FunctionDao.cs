using System;

namespace MiteNia.Paie.Dal.Dao
{
    /// <summary>
    /// Job function of a company.
    /// </summary>
    public class FunctionDao
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public Guid CompanyId { get; set; }
    }
}
