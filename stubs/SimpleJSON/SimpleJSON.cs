// Replaces SimpleJSON, the JSON reader the game's scripts use: the same surface (JSON.Parse,
// JSONNode with indexers, Count, Value, As* and the implicit string conversion), with the parsing
// handed to Newtonsoft.Json. A key or index that is not there gives a "missing" node, as
// SimpleJSON does: it compares equal to null, converts to a null string, has Count 0, and indexing
// it gives missing nodes again. A JSON null behaves the same way.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
    }

    /// <summary>A read-only view of one JSON value (object, array, string, number, bool or null).</summary>
    public class JSONNode
    {
        readonly JToken token; // null when the key or index was missing

        JSONNode(JToken token) { this.token = token; }

        /// <summary>Throws on text that is not one complete JSON value. Strings stay strings (no date guessing).</summary>
        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null) throw new ArgumentNullException("aJSON");
            using (var reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })
            {
                JToken t = JToken.ReadFrom(reader);
                while (reader.Read())
                    if (reader.TokenType != JsonToken.Comment) throw new JsonReaderException("SimpleJSON: text after the JSON value");
                return new JSONNode(t);
            }
        }

        bool IsNull { get { return token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined; } }

        /// <summary>By key on an object; anything else, or a missing key, gives a missing node.</summary>
        public JSONNode this[string aKey]
        {
            get
            {
                JObject o = token as JObject;
                JToken v;
                return new JSONNode(o != null && aKey != null && o.TryGetValue(aKey, out v) ? v : null);
            }
        }

        /// <summary>By position in an array (or among an object's members); out of range gives a missing node.</summary>
        public JSONNode this[int aIndex]
        {
            get
            {
                JArray a = token as JArray;
                if (a != null) return new JSONNode(aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null);
                JObject o = token as JObject;
                if (o != null) return new JSONNode(aIndex >= 0 && aIndex < o.Count ? o.Properties().ElementAt(aIndex).Value : null);
                return new JSONNode(null);
            }
        }

        /// <summary>Members of an object or items of an array; 0 for anything else.</summary>
        public int Count
        {
            get
            {
                JContainer c = token as JContainer;
                return c is JArray || c is JObject ? c.Count : 0;
            }
        }

        /// <summary>The value as text: strings as they are, numbers in invariant form, true/false; JSON for
        /// objects and arrays; "" when missing or null.</summary>
        public string Value
        {
            get
            {
                if (IsNull) return "";
                JValue v = token as JValue;
                if (v == null) return token.ToString(Formatting.None);
                switch (v.Type)
                {
                    case JTokenType.Boolean: return (bool)v.Value ? "true" : "false";
                    case JTokenType.Float:
                        return v.Value is double ? ((double)v.Value).ToString("R", CultureInfo.InvariantCulture)
                                                 : Convert.ToString(v.Value, CultureInfo.InvariantCulture);
                    default: return Convert.ToString(v.Value, CultureInfo.InvariantCulture);
                }
            }
        }

        public int AsInt { get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0; } }
        public float AsFloat { get { return (float)AsDouble; } }
        public double AsDouble { get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0; } }
        public bool AsBool { get { bool b; return bool.TryParse(Value, out b) ? b : !string.IsNullOrEmpty(Value); } }

        /// <summary>The JSON text of the node ("" when missing).</summary>
        public override string ToString() { return token == null ? "" : token.ToString(Formatting.None); }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

        /// <summary>Missing and JSON null equal null; a string compares with the value; nodes compare by content.</summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            JSONNode n = b as JSONNode;
            bool aNull = ReferenceEquals(a, null) || a.IsNull, bNull = b == null || (n != null && n.IsNull);
            if (aNull || bNull) return aNull && bNull;
            return a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b) { return !(a == b); }

        public override bool Equals(object obj)
        {
            JSONNode n = obj as JSONNode;
            if (n != null) return IsNull ? n.IsNull : !n.IsNull && JToken.DeepEquals(token, n.token);
            if (obj is string) return !IsNull && token is JValue && Value == (string)obj;
            return obj == null && IsNull;
        }

        public override int GetHashCode() { return IsNull ? 0 : JToken.EqualityComparer.GetHashCode(token); }
    }
}
