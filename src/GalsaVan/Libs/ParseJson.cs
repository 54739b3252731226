using System.Text.Json;

namespace GalsaVan.Libs
{
    /// <summary>
    /// Reads a number property of a JSON object. A missing property throws KeyNotFoundException and
    /// a value of another kind InvalidOperationException; the "null" readers also take JSON null.
    /// </summary>
    public static class ParseJson
    {
        public static UInt64 jsonParseUInt64(JsonElement element, string name) => element.GetProperty(name).GetUInt64();

        public static Int64 jsonParseInt64(JsonElement element, string name) => element.GetProperty(name).GetInt64();

        public static double jsonParseDouble(JsonElement element, string name) => element.GetProperty(name).GetDouble();

        public static double? jsonParseDoublenull(JsonElement element, string name)
        {
            var value = element.GetProperty(name);
            return value.ValueKind == JsonValueKind.Null ? null : value.GetDouble();
        }

        public static UInt64? jsonParseUInt64null(JsonElement element, string name)
        {
            var value = element.GetProperty(name);
            return value.ValueKind == JsonValueKind.Null ? null : value.GetUInt64();
        }
    }
}
