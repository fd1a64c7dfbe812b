// Replaces the SimpleJson library: JsonObject is a string-keyed dictionary; DeserializeObject parses
// with Newtonsoft.Json and turns the tokens into JsonObject / List<object> / long / double / bool /
// string / null; SerializeObject writes compact JSON with Newtonsoft.Json.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJson
{
    public class JsonObject : IDictionary<string, object>
    {
        readonly Dictionary<string, object> members = new Dictionary<string, object>();

        public JsonObject() { }

        public void Add(string key, object value) { members.Add(key, value); }

        public bool ContainsKey(string key) { return members.ContainsKey(key); }

        public ICollection<string> Keys { get { return members.Keys; } }

        public bool Remove(string key) { return members.Remove(key); }

        // A missing key leaves value null, as the game relies on.
        public bool TryGetValue(string key, out object value) { return members.TryGetValue(key, out value); }

        public ICollection<object> Values { get { return members.Values; } }

        public object this[string key]
        {
            get { return members[key]; }
            set { members[key] = value; }
        }

        public void Add(KeyValuePair<string, object> item) { members.Add(item.Key, item.Value); }

        public void Clear() { members.Clear(); }

        public bool Contains(KeyValuePair<string, object> item) { return ((ICollection<KeyValuePair<string, object>>)members).Contains(item); }

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) { ((ICollection<KeyValuePair<string, object>>)members).CopyTo(array, arrayIndex); }

        public int Count { get { return members.Count; } }

        public bool IsReadOnly { get { return false; } }

        public bool Remove(KeyValuePair<string, object> item) { return ((ICollection<KeyValuePair<string, object>>)members).Remove(item); }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return members.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return members.GetEnumerator(); }
    }

    public static class SimpleJson
    {
        public static object DeserializeObject(string json)
        {
            // Dates stay strings, as in the original library.
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                // Malformed input throws Newtonsoft's JsonReaderException here, where SimpleJson's
                // own DeserializeObject throws a SerializationException.
                return Convert(JToken.ReadFrom(reader));
            }
        }

        // Compact JSON of a JsonObject, List<object> or primitive (what the socket client sends).
        public static string SerializeObject(object json)
        {
            return JsonConvert.SerializeObject(json);
        }

        static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var obj = new JsonObject();
                    foreach (var p in (JObject)token)
                    {
                        obj[p.Key] = Convert(p.Value);
                    }
                    return obj;
                case JTokenType.Array:
                    // Arrays come back as plain List<object>; SimpleJson builds its JsonArray
                    // type, a subclass of List<object>, so only casts to List<object> work with
                    // both.
                    var list = new List<object>();
                    foreach (var item in token)
                    {
                        list.Add(Convert(item));
                    }
                    return list;
                case JTokenType.Integer:
                    return (long)token;
                case JTokenType.Float:
                    return (double)token;
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.Null:
                    return null;
                default:
                    return (string)token;
            }
        }
    }
}
