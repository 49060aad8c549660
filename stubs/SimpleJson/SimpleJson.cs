// Stand-in for SimpleJson's SimpleJson.SimpleJson: parses JSON text (through System.Text.Json) into plain values.

using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJson
{
    public static class SimpleJson
    {
        // Objects become JsonObject, arrays List<object>, whole numbers long, other numbers double; strings, bools
        // and null stay as they are. Called as SimpleJson.SimpleJson.DeserializeObject(text).
        public static object DeserializeObject(string json)
        {
            // Invalid text throws System.Text.Json's JsonException here, where SimpleJson throws
            // SerializationException.
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return ToValue(document.RootElement);
            }
        }

        private static object ToValue(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject obj = new JsonObject();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj[property.Name] = ToValue(property.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    // Arrays become a plain List<object> here; SimpleJson itself returns its
                    // JsonArray class, which derives from List<object>.
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(ToValue(item));
                    }
                    return list;
                case JsonValueKind.Number:
                    if (element.TryGetInt64(out long whole))
                    {
                        return whole;
                    }
                    return element.GetDouble();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
