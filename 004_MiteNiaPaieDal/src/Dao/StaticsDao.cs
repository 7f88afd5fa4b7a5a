namespace MiteNia.Paie.Dal.Dao
{
    /// <summary>
    /// Un objet DTO utilisé pour les exercie
    /// </summary>
    
    public class StaticsDao
    {
        /// <summary>
        /// Month is an int; no range check is made here.
        /// </summary>
        public int Month { get;  set;  }
        public double GrossSalary { get; set;  }
        public double SocialCharges { get; set;  }
        public double NumberOfDays { get; set; }
        public double IncomeTax { get; set;  }
    }
}
