using System;

namespace MiteNia.Paie.Dal.Dao
{
    /// <summary>
    /// Public holiday of a fiscal year.
    /// </summary>
    public class SettingBasisHolidaysDao
    {
        public Guid Id { get; set; }

        public Guid ExerciceId { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string Label { get; set; }
    }
}
