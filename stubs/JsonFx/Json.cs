// Stand-in for JsonFx.Json: JsonReader and JsonWriter hand on to System.Text.Json (public fields included).
using System.Text.Json;

namespace JsonFx.Json
{
    public static class JsonReader
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T Deserialize<T>(string value) => JsonSerializer.Deserialize<T>(value, options);
    }

    public static class JsonWriter
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string Serialize(object value) => JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType(), options);
    }
}
