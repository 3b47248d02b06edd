// Stands in for the Facebook SDK's MiniJSON helper (Facebook.MiniJSON.Json): JSON text to
// Dictionary<string,object>, List<object>, long, double, string, bool and null, and back.
// The parsing is handed to Newtonsoft.Json; its tokens are turned into those plain types.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Parses JSON text; answers null for null, empty or malformed text.</summary>
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    JToken token = JToken.ReadFrom(reader);
                    if (reader.Read()) return null; // text after the value
                    return ToPlain(token);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>Writes dictionaries, lists, numbers, strings, bools and null as JSON text.</summary>
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties())
                        dict[p.Name] = ToPlain(p.Value);
                    return dict;
                case JTokenType.Array:
                    var list = new List<object>();
                    foreach (JToken item in (JArray)token)
                        list.Add(ToPlain(item));
                    return list;
                case JTokenType.Integer:
                    object v = ((JValue)token).Value;
                    if (v is long) return v;
                    if (v is int) return (long)(int)v;
                    return (double)token; // beyond long
                case JTokenType.Float:
                    return (double)token;
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return (string)token;
            }
        }
    }
}
