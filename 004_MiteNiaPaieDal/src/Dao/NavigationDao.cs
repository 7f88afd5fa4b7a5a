using System;

namespace MiteNia.Paie.Dal.Dao
{
    /// <summary>
    /// Bean qui represente les identifiants utilisé pour la navigation entre les documents
    /// </summary>
    public class NavigationDao
    {
        /// <summary>
        /// Guid.Empty is the default for each of these four ids when no document is set.
        /// </summary>
        public Guid First { get; set; }
        public Guid Previous { get; set; }

        public Guid Next { get; set; }

        public Guid Last { get; set; }
    }
}
