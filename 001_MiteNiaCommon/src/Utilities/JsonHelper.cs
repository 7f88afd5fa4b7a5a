/*
 * Round-trips objects through indented JSON. Object references are kept as ids and refs, loops are
 * skipped and nulls are omitted. Both directions share one settings instance, so the refs written
 * by Serialize resolve again in Deserialize.
 */
using Newtonsoft.Json;

namespace MiteNia.Common.Utilities
{
    public static class JsonHelper
    {
        private static readonly JsonSerializerSettings Options =
            new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore,
            };

        public static string Serialize<T>(T model)
        {
            return JsonConvert.SerializeObject(model, Options);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Options);
        }
    }
}
