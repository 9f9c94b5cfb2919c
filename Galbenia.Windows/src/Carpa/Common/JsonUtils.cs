/*
 * Turns JSON text into the client's own collection types. Deserialize reads one token tree and
 * ToValue walks it recursively, so nested objects become HashObject maps and arrays become
 * HashObjectList or ArrayList. ToType converts such a result to a caller's type, sending maps and
 * lists back through Json.NET and scalars through ConvertUtils.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Carpa.Common
{
	/// <summary>
	/// 与服务器交换的 JSON：对象是 HashObject，对象数组是 HashObjectList，其余数组是 Carpa.Collections.ArrayList
	/// </summary>
	public static class JsonUtils
	{
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			DateFormatHandling = DateFormatHandling.IsoDateFormat,
			DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
		};

		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, settings);
		}

		public static object Deserialize(string text)
		{
			// Null or empty text gives null rather than a parse error.
			if (string.IsNullOrEmpty(text)) return null;

			JsonReader reader = new JsonTextReader(new System.IO.StringReader(text));

			// Date-like strings come back as DateTime, not as text.
			reader.DateParseHandling = DateParseHandling.DateTime;

			return ToValue(JToken.ReadFrom(reader));
		}

		public static object ToValue(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					HashObject hash = new HashObject();

					foreach (JProperty property in ((JObject)token).Properties())
					{
						hash[property.Name] = ToValue(property.Value);
					}

					return hash;

				case JTokenType.Array:
					JArray array = (JArray)token;

					// An empty array does not count as all objects, so [] becomes an empty
					// ArrayList.
					bool allObjects = array.Count > 0;

					foreach (JToken item in array)
					{
						if (item.Type != JTokenType.Object) allObjects = false;
					}

					// Example: [{"a":1},{"b":2}] gives a HashObjectList of two rows, while
					// [{"a":1},2] gives an ArrayList.
					if (allObjects)
					{
						HashObjectList list = new HashObjectList();

						foreach (JToken item in array) list.Add((IHashObject)ToValue(item));

						return list;
					}

					Carpa.Collections.ArrayList values = new Carpa.Collections.ArrayList();

					foreach (JToken item in array) values.Add(ToValue(item));

					return values;

				case JTokenType.Integer:
					long number = token.Value<long>();

					// Integers in int range become int and larger ones stay long: 5 gives int 5,
					// 3000000000 gives a long.
					return number >= int.MinValue && number <= int.MaxValue ? (object)(int)number : number;

				case JTokenType.Float:
					// Fractions come back as decimal, so callers should not expect double.
					return token.Value<decimal>();

				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;

				default:
					// Strings, booleans and dates keep the value Json.NET read.
					return ((JValue)token).Value;
			}
		}

		/// <summary>
		/// 把反序列化得到的值转换成调用方要的类型
		/// </summary>
		public static T ToType<T>(object value)
		{
			if (value == null) return default(T);

			if (value is T) return (T)value;

			Type type = typeof(T);

			if (value is IHashObject || value is IList)
			{
				// Maps and lists are converted through Json.NET, e.g. a HashObject into a class
				// with matching property names.
				return JToken.FromObject(value).ToObject<T>();
			}

			return ConvertUtils.ChangeType<T>(value);
		}
	}
}
