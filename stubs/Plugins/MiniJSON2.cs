// Stand-in for MiniJSON2: objects as Dictionary<string, object>, arrays as List<object>, strings,
// whole numbers as long, other numbers as double, bools and null; hands on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace MiniJSON2
{
    public static class Json
    {
        // Null or malformed text gives null.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var document = JsonDocument.Parse(json)) return Read(document.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Read).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long whole) ? whole : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream)) Write(writer, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static void Write(Utf8JsonWriter writer, object obj)
        {
            if (obj == null) writer.WriteNullValue();
            else if (obj is string s) writer.WriteStringValue(s);
            else if (obj is bool b) writer.WriteBooleanValue(b);
            else if (obj is IDictionary dictionary)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in dictionary)
                {
                    writer.WritePropertyName(entry.Key.ToString());
                    Write(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (obj is IEnumerable list)
            {
                writer.WriteStartArray();
                foreach (object item in list) Write(writer, item);
                writer.WriteEndArray();
            }
            else writer.WriteRawValue(System.Convert.ToString(obj, CultureInfo.InvariantCulture));
        }
    }
}
