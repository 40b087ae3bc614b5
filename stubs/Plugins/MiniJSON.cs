// Stand-in for the MiniJSON script package: Json.Deserialize and Json.Serialize over
// Dictionary<string,object>, List<object>, string, long, double, bool and null, handing the
// parsing and writing on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>Null for text that is not JSON.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var d = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Read(p.Value);
                    return d;
                case JsonValueKind.Array:
                    var l = new List<object>();
                    foreach (JsonElement x in e.EnumerateArray()) l.Add(Read(x));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long n;
                    return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    Write(w, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object v)
        {
            if (v == null) { w.WriteNullValue(); return; }
            if (v is string || v is char) { w.WriteStringValue(v.ToString()); return; }
            if (v is bool) { w.WriteBooleanValue((bool)v); return; }
            if (v is IDictionary)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry kv in (IDictionary)v) { w.WritePropertyName(kv.Key.ToString()); Write(w, kv.Value); }
                w.WriteEndObject();
                return;
            }
            if (v is IList)
            {
                w.WriteStartArray();
                foreach (object x in (IList)v) Write(w, x);
                w.WriteEndArray();
                return;
            }
            // A float is widened to double first, so 0.1f is written as 0.10000000149011612, while
            // MiniJSON writes a float in its own round-trip form, 0.1.
            if (v is float || v is double || v is decimal) { w.WriteNumberValue(Convert.ToDouble(v, CultureInfo.InvariantCulture)); return; }
            if (v is IConvertible && !(v is Enum)) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            w.WriteStringValue(v.ToString());
        }
    }
}
