/*
 * Holds one company exercice period: start and end dates plus two independently settable flags,
 * Fenced and IsCurrent.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class CompanyExerciceDao
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Fenced { get; set; }
        public bool IsCurrent { get; set; }
    }
}
