/*
 * Cache key strings grouped by nested static classes: "AllCities" under KeyCache and
 * "CitiesCategory" under KeyCategoryCache.
 */
namespace MiteNia.Paie.Service.Setting
{
   public static class CacheConstant
    {
        public static class KeyCache
        {
            public static string AllCitiesKey = "AllCities";
        }

        public static class KeyCategoryCache
        {
            public static string Cities = "CitiesCategory";
        }
    }
}
