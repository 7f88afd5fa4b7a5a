/*
 * Plain city record that pairs a Guid identifier with a name.
 */
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class CityDao
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
