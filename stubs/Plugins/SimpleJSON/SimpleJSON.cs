// Stand-in for the SimpleJSON library: JSON.Parse (parsed by System.Text.Json) to a mutable JSONNode tree that reads values
// as text or numbers, creates missing keys when they are assigned, and writes itself back as JSON with ToString().
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return null;
            using (var doc = JsonDocument.Parse(aJSON, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                return JSONNode.From(doc.RootElement);
        }
    }

    public class JSONNode
    {
        enum Kind { Missing, Object, Array, String, Number, Bool, Null }

        Kind kind;
        string value;
        OrderedDictionary<string, JSONNode> members;
        List<JSONNode> items;
        JSONNode missingParent;
        string missingKey;

        JSONNode(Kind kind, string value = null)
        {
            this.kind = kind;
            this.value = value;
            if (kind == Kind.Object) members = new OrderedDictionary<string, JSONNode>();
            if (kind == Kind.Array) items = new List<JSONNode>();
        }

        internal static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JSONNode(Kind.Object);
                    foreach (var p in e.EnumerateObject()) o.members[p.Name] = From(p.Value);
                    return o;
                case JsonValueKind.Array:
                    var a = new JSONNode(Kind.Array);
                    foreach (var item in e.EnumerateArray()) a.items.Add(From(item));
                    return a;
                case JsonValueKind.String: return new JSONNode(Kind.String, e.GetString());
                case JsonValueKind.Number: return new JSONNode(Kind.Number, e.GetRawText());
                case JsonValueKind.True: return new JSONNode(Kind.Bool, "true");
                case JsonValueKind.False: return new JSONNode(Kind.Bool, "false");
                default: return new JSONNode(Kind.Null);
            }
        }

        // A key that is read but absent gives a placeholder; assigning to it (or through it) adds it to its parent.
        public JSONNode this[string aKey]
        {
            get
            {
                if (kind == Kind.Object && members.TryGetValue(aKey, out JSONNode child)) return child;
                // A missing key gives a new placeholder node, not null, and since JSONNode defines
                // no == here, a test such as node["x"] == null is false, as it is for a JSON null
                // value; SimpleJSON's own == counts both its lazy placeholder and its JSON null as
                // equal to null.
                return new JSONNode(Kind.Missing) { missingParent = this, missingKey = aKey };
            }
            set
            {
                if (kind == Kind.Missing) Become(Kind.Object, null);
                if (kind == Kind.Object) members[aKey] = value ?? new JSONNode(Kind.Null);
            }
        }

        public int Count { get { return kind == Kind.Object ? members.Count : kind == Kind.Array ? items.Count : 0; } }

        public JSONNode Remove(string aKey)
        {
            if (kind != Kind.Object || !members.Remove(aKey, out JSONNode removed)) return null;
            return removed;
        }

        double Number
        {
            get
            {
                if (kind == Kind.Bool) return value == "true" ? 1 : 0;
                double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d);
                return d;
            }
        }

        public int AsInt { get { return (int)Number; } set { SetNumber(value.ToString(CultureInfo.InvariantCulture)); } }
        public float AsFloat { get { return (float)Number; } set { SetNumber(value.ToString("R", CultureInfo.InvariantCulture)); } }
        public bool AsBool
        {
            get
            {
                if (value == null) return false;
                if (bool.TryParse(value, out bool b)) return b;
                return Number != 0;
            }
            set { Become(Kind.Bool, value ? "true" : "false"); }
        }

        void SetNumber(string text) { Become(Kind.Number, text); }

        // Turns this node into a value or object in place; a placeholder is added to its parent first.
        void Become(Kind newKind, string newValue)
        {
            if (kind == Kind.Object || kind == Kind.Array) { if (newKind != Kind.Object) return; }
            if (kind == Kind.Missing && missingParent != null)
            {
                if (missingParent.kind == Kind.Missing) missingParent.Become(Kind.Object, null);
                if (missingParent.kind == Kind.Object) missingParent.members[missingKey] = this;
                missingParent = null;
            }
            if (newKind == Kind.Object && kind != Kind.Object) members = new OrderedDictionary<string, JSONNode>();
            kind = newKind;
            value = newValue;
        }

        public static implicit operator string(JSONNode d)
        {
            if (d == null) return null;
            return d.kind == Kind.Missing || d.kind == Kind.Null || d.kind == Kind.Object || d.kind == Kind.Array ? null : d.value;
        }

        public static implicit operator JSONNode(string s) { return s == null ? new JSONNode(Kind.Null) : new JSONNode(Kind.String, s); }

        public override string ToString()
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    Write(writer);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        void Write(Utf8JsonWriter w)
        {
            switch (kind)
            {
                case Kind.Object:
                    w.WriteStartObject();
                    foreach (var p in members) { w.WritePropertyName(p.Key); p.Value.Write(w); }
                    w.WriteEndObject();
                    break;
                case Kind.Array:
                    w.WriteStartArray();
                    foreach (var item in items) item.Write(w);
                    w.WriteEndArray();
                    break;
                case Kind.String: w.WriteStringValue(value); break;
                case Kind.Number: w.WriteRawValue(value); break;
                case Kind.Bool: w.WriteBooleanValue(value == "true"); break;
                default: w.WriteNullValue(); break;
            }
        }
    }
}
