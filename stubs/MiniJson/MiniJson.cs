// Stand-in for the MiniJSON helper the game calls (global MiniJson): JSON text to and from plain objects
// (Dictionary<string, object>, List<object>, long, double, bool, string, null), through System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

public static class MiniJson
{
    // Returns null for null or malformed text, as MiniJSON does.
    public static object Deserialize(string json)
    {
        if (json == null) return null;
        try
        {
            using (var doc = JsonDocument.Parse(json)) return ToObject(doc.RootElement);
        }
        catch (JsonException) { return null; }
    }

    static object ToObject(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var d = new Dictionary<string, object>();
                foreach (var p in e.EnumerateObject()) d[p.Name] = ToObject(p.Value);
                return d;
            case JsonValueKind.Array:
                var l = new List<object>();
                foreach (var i in e.EnumerateArray()) l.Add(ToObject(i));
                return l;
            case JsonValueKind.String: return e.GetString();
            // A number with an exponent but no decimal point, such as 1e3, becomes the double 1000
            // here. MiniJSON parses it as a long because it has no '.', so it gives 0.
            case JsonValueKind.Number: long n; return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    public static string Serialize(object obj)
    {
        using (var ms = new MemoryStream())
        {
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }
    }

    static void Write(Utf8JsonWriter w, object v)
    {
        if (v == null) { w.WriteNullValue(); return; }
        if (v is string) { w.WriteStringValue((string)v); return; }
        if (v is bool) { w.WriteBooleanValue((bool)v); return; }
        if (v is char) { w.WriteStringValue(v.ToString()); return; }
        if (v is float) { w.WriteRawValue(((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
        if (v is double) { w.WriteRawValue(((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
        if (v is int || v is long || v is short || v is sbyte || v is byte || v is uint || v is ulong || v is ushort || v is decimal)
        { w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
        var dict = v as IDictionary;
        if (dict != null)
        {
            w.WriteStartObject();
            foreach (DictionaryEntry e in dict) { w.WritePropertyName(e.Key.ToString()); Write(w, e.Value); }
            w.WriteEndObject();
            return;
        }
        var list = v as IEnumerable;
        if (list != null)
        {
            w.WriteStartArray();
            foreach (var i in list) Write(w, i);
            w.WriteEndArray();
            return;
        }
        w.WriteStringValue(v.ToString());
    }
}
