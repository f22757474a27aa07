// Stand-in for uFrame.Json (uFrame's SimpleJSON): JSONNode trees (JSONClass objects, JSONArray lists, JSONData values)
// that commands build to serialise themselves, ToString() as JSON text, JSON.Parse back (via System.Text.Json), the As*
// readers, and SimpleJSON's rule that a missing key reads as a node equal to null whose values read as defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace uFrame.Json
{
    public class JSONNode
    {
        /// <summary>
        /// Assigning through this indexer does nothing here, so on a missing key node["a"]["b"] = x
        /// is lost. In SimpleJSON, the missing-key node instead creates the object and adds it to
        /// its parent.
        /// </summary>
        public virtual JSONNode this[string key] { get { return new JSONLazyCreator(this, key); } set { } }
        public virtual void Add(string key, JSONNode item) { }
        public virtual string Value { get { return ""; } set { } }

        public virtual string AsString { get { return Value; } }
        public virtual int AsInt { get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (int)AsFloat; } }
        public virtual float AsFloat { get { float v; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; } }
        public virtual bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value) && Value != "0"; } }
        public virtual Vector3 AsVector3
        {
            get
            {
                var p = (Value ?? "").Split(',');
                Func<int, float> f = i => i < p.Length ? float.Parse(p[i], CultureInfo.InvariantCulture) : 0f;
                return p.Length >= 3 ? new Vector3(f(0), f(1), f(2)) : Vector3.zero;
            }
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null && a is JSONLazyCreator) return true;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal virtual void Write(StringBuilder sb) { sb.Append("null"); }
        public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }

        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        internal static void Quote(StringBuilder sb, string s) { sb.Append(JsonSerializer.Serialize(s, Plain)); }
    }

    public class JSONClass : JSONNode, IEnumerable
    {
        readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string key]
        {
            get { foreach (var p in items) if (p.Key == key) return p.Value; return new JSONLazyCreator(this, key); }
            set { Add(key, value); }
        }
        public override void Add(string key, JSONNode item)
        {
            var i = items.FindIndex(p => p.Key == key);
            var entry = new KeyValuePair<string, JSONNode>(key, item);
            if (i >= 0) items[i] = entry; else items.Add(entry);
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                Quote(sb, items[i].Key);
                sb.Append(':');
                if ((object)items[i].Value == null) sb.Append("null"); else items[i].Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONArray : JSONNode, IEnumerable
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public override void Add(string key, JSONNode item) { items.Add(item); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                if ((object)items[i] == null) sb.Append("null"); else items[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    public class JSONData : JSONNode
    {
        enum Kind { String, Number, Bool, Null }
        string data;
        Kind kind;

        public JSONData(string value) { data = value; kind = value == null ? Kind.Null : Kind.String; }
        public JSONData(int value) { data = value.ToString(CultureInfo.InvariantCulture); kind = Kind.Number; }
        public JSONData(float value) { data = value.ToString("R", CultureInfo.InvariantCulture); kind = Kind.Number; }
        public JSONData(bool value) { data = value ? "true" : "false"; kind = Kind.Bool; }
        JSONData(string number, bool isNumber) { data = number; kind = Kind.Number; }
        internal static JSONData Number(string text) { return new JSONData(text, true); }
        public JSONData(Vector3 value)
        {
            data = string.Join(",", new[] { value.x, value.y, value.z }.Select(f => f.ToString("R", CultureInfo.InvariantCulture)));
            kind = Kind.String;
        }

        public override string Value { get { return data; } set { data = value; kind = value == null ? Kind.Null : Kind.String; } }

        /// <summary>
        /// Numbers and bools are written without quotes here. SimpleJSON's JSONData writes every
        /// value, numbers and bools included, as a quoted string.
        /// </summary>
        internal override void Write(StringBuilder sb)
        {
            if (kind == Kind.Null) sb.Append("null");
            else if (kind == Kind.String) Quote(sb, data);
            else sb.Append(data);
        }
    }

    /// What a missing key reads as: equal to null, its values read as defaults; assigning into it adds the key.
    class JSONLazyCreator : JSONNode
    {
        readonly JSONNode parent;
        readonly string key;
        public JSONLazyCreator(JSONNode parent, string key) { this.parent = parent; this.key = key; }
        public override string Value { get { return ""; } set { parent.Add(key, new JSONData(value)); } }
        public override bool Equals(object obj) { return obj == null || ReferenceEquals(this, obj); }
        public override int GetHashCode() { return 0; }
    }

    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            using (var doc = JsonDocument.Parse(json))
                return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var c = new JSONClass();
                    foreach (var p in e.EnumerateObject()) c.Add(p.Name, From(p.Value));
                    return c;
                case JsonValueKind.Array:
                    var a = new JSONArray();
                    foreach (var item in e.EnumerateArray()) a.Add(null, From(item));
                    return a;
                case JsonValueKind.String: return new JSONData(e.GetString());
                case JsonValueKind.Number: return JSONData.Number(e.GetRawText());
                case JsonValueKind.True: return new JSONData(true);
                case JsonValueKind.False: return new JSONData(false);
                default: return new JSONData((string)null);
            }
        }
    }
}
