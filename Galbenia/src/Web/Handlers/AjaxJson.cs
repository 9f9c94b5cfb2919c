/*
 * Converts between .NET values and the JSON the ajax and page handlers send and receive. Serialize
 * writes with ISO dates, skips reference loops and writes each DataRow as one object of its
 * columns. Result and Error wrap a value or an exception in a one-key envelope. In the other
 * direction, ToValue shapes a parsed JToken into the type a parameter asks for: ToHashObject and
 * ToPlain build HashObjects and plain lists, and any other type is left to Newtonsoft's ToObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Script;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galbenia.Web.Handlers
{
    /// <summary>
    /// The JSON form of the ".ajax" and ".gspx" answers and of the parameters of a web method:
    /// a JSON object is a HashObject, an array a list, a data table an array of row objects.
    /// </summary>
    internal static class AjaxJson
    {
        /// <summary>
        /// One settings object serves every call; ignoring reference loops drops a property that
        /// would lead back to an object already being written.
        /// </summary>
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            DateFormatHandling = DateFormatHandling.IsoDateFormat,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Converters = { new DataRowConverter() }
        };

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, settings);
        }

        public static string Result(object value)
        {
            // Result(5) gives {"result":5}.
            return Serialize(new Dictionary<string, object> { { "result", value } });
        }

        public static string Error(Exception ex)
        {
            // Only the message and full type name are sent, e.g.
            // {"error":{"message":"...","type":"System.InvalidOperationException"}}.
            var error = new Dictionary<string, object> { { "message", ex.Message }, { "type", ex.GetType().FullName } };
            return Serialize(new Dictionary<string, object> { { "error", error } });
        }

        public static HashObject ToHashObject(JObject value)
        {
            HashObject result = new HashObject();
            foreach (KeyValuePair<string, JToken> pair in value)
            {
                // ToPlain converts nested objects and arrays recursively, so the result holds no
                // JTokens.
                result[pair.Key] = ToPlain(pair.Value);
            }
            return result;
        }

        /// <summary>A JSON value as the parameter type asks for it.</summary>
        public static object ToValue(JToken token, Type type)
        {
            if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
            {
                // A null, JSON null or missing token yields the type's default: 0 for int, false
                // for bool, null for reference types.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(object))
            {
                return ToPlain(token);
            }
            if (token is JObject && type.IsAssignableFrom(typeof(HashObject)))
            {
                return ToHashObject((JObject)token);
            }
            if (token is JArray)
            {
                JArray array = (JArray)token;
                if (type.IsAssignableFrom(typeof(HashObjectList)))
                {
                    HashObjectList list = new HashObjectList();
                    foreach (JToken item in array)
                    {
                        // Array items that are not objects become null entries, so the list keeps
                        // the array's positions.
                        list.Add(item is JObject ? ToHashObject((JObject)item) : null);
                    }
                    return list;
                }
                // The element type is the array's element type, or the single generic argument
                // (int for List<int>), else object.
                Type element = type.IsArray ? type.GetElementType()
                    : type.IsGenericType && type.GetGenericArguments().Length == 1 ? type.GetGenericArguments()[0]
                    : typeof(object);
                IList values = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JToken item in array)
                {
                    // Each item is shaped recursively, so [1, null] asked as int[] becomes {1, 0}.
                    values.Add(ToValue(item, element));
                }
                if (type.IsArray)
                {
                    Array result = Array.CreateInstance(element, values.Count);
                    values.CopyTo(result, 0);
                    return result;
                }
                if (type == typeof(ArrayList))
                {
                    return new ArrayList(values);
                }
                // A List<T> is returned when the parameter type accepts it, e.g. IList<int> or
                // IEnumerable<int>; otherwise control falls through to ToObject.
                if (type.IsAssignableFrom(values.GetType()))
                {
                    return values;
                }
            }
            // Every case not handled above goes to ToObject, which throws when the token cannot
            // become the type.
            return token.ToObject(type);
        }

        static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    return ToHashObject((JObject)token);
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken item in (JArray)token)
                    {
                        list.Add(ToPlain(item));
                    }
                    return list;
                default:
                    return ((JValue)token).Value;
            }
        }

        /// <summary>A data row as one object of its columns.</summary>
        class DataRowConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(DataRow).IsAssignableFrom(objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                DataRow row = (DataRow)value;
                writer.WriteStartObject();
                foreach (DataColumn column in row.Table.Columns)
                {
                    writer.WritePropertyName(column.ColumnName);
                    serializer.Serialize(writer, row[column]);
                }
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // The converter only writes; deserializing into a DataRow throws.
                throw new NotSupportedException();
            }
        }
    }
}
