// Replacement for the SimpleJSON reader the scripts call, written from its callers: parsing is handed
// on to System.Text.Json. A missing key or index never throws: it gives an empty node (null string,
// Count 0, AsInt 0).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
    }

    public class JSONNode
    {
        readonly JsonElement element;
        readonly bool present;

        JSONNode() { }
        JSONNode(JsonElement element) { this.element = element; present = true; }
        static readonly JSONNode empty = new JSONNode();

        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return empty;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(aJSON)) return new JSONNode(doc.RootElement.Clone());
            }
            catch (JsonException) { return empty; }
        }

        public JSONNode this[string aKey]
        {
            get
            {
                return present && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out JsonElement v)
                    ? new JSONNode(v) : empty;
            }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                if (!present || aIndex < 0 || aIndex >= Count) return empty;
                return element.ValueKind == JsonValueKind.Array
                    ? new JSONNode(element[aIndex])
                    : new JSONNode(element.EnumerateObject().ElementAt(aIndex).Value);
            }
        }

        public int Count
        {
            get
            {
                if (!present) return 0;
                if (element.ValueKind == JsonValueKind.Array) return element.GetArrayLength();
                if (element.ValueKind == JsonValueKind.Object) return element.EnumerateObject().Count();
                return 0;
            }
        }

        /// <summary>The node's value as text: a string's text, a number's digits, "true"/"false"; null when missing.</summary>
        public string Value
        {
            get
            {
                if (!present) return null;
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False: return element.GetRawText();
                    case JsonValueKind.Null: return null;
                    default: return "";
                }
            }
        }

        public int AsInt
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
        }
        public float AsFloat
        {
            get
            {
                float f;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0;
            }
        }
        public bool AsBool
        {
            get
            {
                string v = Value;
                bool b;
                // Text other than true or false is read as a number, so "yes" gives false here.
                // SimpleJSON itself gives true for any non-empty text.
                if (bool.TryParse(v, out b)) return b;
                return AsInt != 0;
            }
        }
        public JSONNode AsArray { get { return present && element.ValueKind == JsonValueKind.Array ? this : empty; } }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

        /// <summary>The node as JSON text; empty for a missing node.</summary>
        public override string ToString() { return present ? element.GetRawText() : ""; }
    }

}
