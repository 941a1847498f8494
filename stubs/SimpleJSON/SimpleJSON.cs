// Stand-in for the SimpleJSON library that Market/ uses: a node tree with string values; a missing
// key gives a node that compares equal to null. Parsing is handed on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        public virtual JSONNode this[string key] { get { return new JSONMissing(); } set { } }
        public virtual string Value { get { return ""; } set { } }
        public bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); } }
        public float AsFloat { get { float v; return float.TryParse(Value, out v) ? v : 0; } }
        public int AsInt { get { int v; return int.TryParse(Value, out v) ? v : 0; } }
        protected virtual bool Missing { get { return false; } }

        public static implicit operator JSONNode(string s) { return new JSONData(s); }
        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null && (ReferenceEquals(a, null) || a.Missing)) return true;
            if (ReferenceEquals(a, null) || a.Missing) return b is JSONNode && ((JSONNode)b).Missing;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object o) { return this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return JsonSerializer.Serialize(Value); }
    }

    public class JSONData : JSONNode
    {
        string m_value;
        public JSONData(string value) { m_value = value; }
        public override string Value { get { return m_value; } set { m_value = value; } }
    }

    public class JSONClass : JSONNode
    {
        readonly Dictionary<string, JSONNode> m_items = new Dictionary<string, JSONNode>();
        public override JSONNode this[string key]
        {
            get { JSONNode n; return m_items.TryGetValue(key, out n) ? n : new JSONMissing(); }
            set { m_items[key] = value; }
        }
        public void Add(string key, JSONNode node) { m_items[key] = node; }
        public override string ToString()
        {
            return "{" + string.Join(",", m_items.Select(kv => JsonSerializer.Serialize(kv.Key) + ":" + kv.Value.ToString())) + "}";
        }
    }

    /// <summary>
    /// Assigning a key on a missing node is dropped here, whereas SimpleJSON's lazy node creates
    /// the object and attaches it to its parent.
    /// </summary>
    class JSONMissing : JSONNode { protected override bool Missing { get { return true; } } }

    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (JsonDocument doc = JsonDocument.Parse(text)) return Convert(doc.RootElement);
        }
        static JSONNode Convert(JsonElement e)
        {
            // Arrays become one JSONData holding their raw JSON text, where SimpleJSON builds an
            // indexable JSONArray.
            if (e.ValueKind != JsonValueKind.Object)
                return new JSONData(e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText());
            JSONClass c = new JSONClass();
            foreach (JsonProperty p in e.EnumerateObject()) c.Add(p.Name, Convert(p.Value));
            return c;
        }
    }
}
