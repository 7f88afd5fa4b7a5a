/*
 * Holds one project record for the data layer, tied to a company by CompanyId.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class ProjectDao
    {
        public Int32 Id { get; set; }
        public String Number { get; set; }
        public String Designation { get; set; }
        public String Description { get; set; }
        public DateTime From { get; set; }
        /// <summary>
        /// May be null, meaning no end date.
        /// </summary>
        public Nullable<DateTime> To { get; set; }
        public Int32 CompanyId { get; set; }
    }
}
