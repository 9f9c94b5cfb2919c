/*
 * Converts JSON text into the framework's values and back, using Json.NET. Parse builds a JToken
 * tree, and ToValue walks it recursively, turning each node into a HashObject, a list or a plain
 * value. ToJson serializes any value with JsonConvert's default settings.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// Turns JSON into the framework's values and back: an object becomes a HashObject, an array
    /// of objects a HashObjectList, another array an ArrayList, and a value its .NET value.
    /// </summary>
    public static class JsonValues
    {
        public static object Parse(string json)
        {
            // Null or empty text gives null without parsing.
            return string.IsNullOrEmpty(json) ? null : ToValue(JToken.Parse(json, new JsonLoadSettings()));
        }

        public static string ToJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static object ToValue(JToken token)
        {
            if (token == null) return null;
            switch (token.Type)
            {
                case JTokenType.Object:
                    HashObject hash = new HashObject();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        // HashObject ignores case, so properties "a" and "A" collapse into one
                        // entry, and the later value wins.
                        hash[property.Name] = ToValue(property.Value);
                    }
                    return hash;
                case JTokenType.Array:
                    List<object> items = new List<object>();
                    bool allObjects = true;
                    foreach (JToken item in (JArray)token)
                    {
                        object value = ToValue(item);
                        allObjects &= value is IHashObject;
                        items.Add(value);
                    }
                    // Only a non-empty array made wholly of objects becomes a HashObjectList. An
                    // empty array, or a mixed one such as [{"a":1}, 2], becomes an ArrayList.
                    if (allObjects && items.Count > 0)
                    {
                        HashObjectList list = new HashObjectList();
                        foreach (object item in items) list.Add((IHashObject)item);
                        return list;
                    }
                    return new ArrayList(items);
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    // Returns Json.NET's underlying value, so the integer 42 comes back as a long,
                    // not an int.
                    return ((JValue)token).Value;
            }
        }
    }
}
