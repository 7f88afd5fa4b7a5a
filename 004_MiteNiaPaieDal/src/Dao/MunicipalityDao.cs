using System;

namespace MiteNia.Paie.Dal.Dao
{
    /// <summary>
    /// Municipality of a city; City is filled by the multi-mapping reads.
    /// </summary>
    public class MunicipalityDao
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public Guid CityId { get; set; }

        public CityDao City { get; set; }
    }
}
