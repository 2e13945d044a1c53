/*
 * Converts between JSON text and plain collection types using System.Text.Json. Decoding parses
 * with JsonDocument and walks the element tree recursively into Hashtable, ArrayList, string,
 * double, bool or null. Encoding walks a value recursively into a Utf8JsonWriter over a memory
 * stream and returns the UTF-8 text.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Jalsato
{
    /// <summary>
    /// JSON文字列とHashtable・ArrayList・string・double・bool・nullとを相互に変換するクラスです。
    /// </summary>
    public class MiniJSON
    {
        /// <summary>
        /// JSON文字列をオブジェクトに変換します。
        /// </summary>
        /// <param name="json">JSON文字列</param>
        /// <returns>変換したオブジェクト。不正なJSONの場合はnull</returns>
        public static object JsonDecode(string json)
        {
            if (json == null) {
                return null;
            }

            // Malformed JSON is caught and becomes null, which callers cannot tell apart from a
            // JSON null literal.
            try {
                using (var document = JsonDocument.Parse(json)) {
                    return ConvertFromElement(document.RootElement);
                }
            } catch (JsonException) {
                return null;
            }
        }

        /// <summary>
        /// オブジェクトをJSON文字列に変換します。
        /// </summary>
        /// <param name="json">変換するオブジェクト</param>
        /// <returns>JSON文字列</returns>
        public static string JsonEncode(object json)
        {
            using (var stream = new MemoryStream()) {
                // The relaxed encoder leaves characters such as non-ASCII letters unescaped in the
                // output.
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) {
                    WriteValue(writer, json);
                }
                // The writer has already been disposed here, which flushes its buffer, so the
                // stream holds the complete text.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static object ConvertFromElement(JsonElement element)
        {
            switch (element.ValueKind) {
            case JsonValueKind.Object:
                var table = new Hashtable();
                foreach (var property in element.EnumerateObject()) {
                    // Assigning through the indexer means a duplicate key keeps its last value.
                    table[property.Name] = ConvertFromElement(property.Value);
                }
                return table;
            case JsonValueKind.Array:
                var list = new ArrayList();
                foreach (var item in element.EnumerateArray()) {
                    list.Add(ConvertFromElement(item));
                }
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                // Every number becomes a double, so 3 comes back as 3.0 and callers must cast
                // through double.
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
            }
        }

        private static void WriteValue(Utf8JsonWriter writer, object value)
        {
            if (value == null) {
                writer.WriteNullValue();
            } else if (value is string) {
                writer.WriteStringValue((string)value);
            } else if (value is bool) {
                writer.WriteBooleanValue((bool)value);
            } else if (value is IDictionary) {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value) {
                    writer.WritePropertyName(entry.Key.ToString());
                    WriteValue(writer, entry.Value);
                }
                writer.WriteEndObject();
            } else if (value is IEnumerable) {
                writer.WriteStartArray();
                foreach (var item in (IEnumerable)value) {
                    WriteValue(writer, item);
                }
                writer.WriteEndArray();
            } else if (value is IConvertible) {
                writer.WriteNumberValue(Convert.ToDouble(value));
            } else {
                writer.WriteStringValue(value.ToString());
            }
        }
    }
}
