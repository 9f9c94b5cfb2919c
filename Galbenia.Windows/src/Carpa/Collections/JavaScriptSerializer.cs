/*
 * Wraps Json.NET's default conversion behind an instance API; unlike JsonUtils it has no custom
 * settings and does not produce HashObject maps.
 */
using Newtonsoft.Json;

namespace Carpa.Collections
{
	/// <summary>
	/// 对象与 JSON 文本的互换（公共字段与属性）
	/// </summary>
	public sealed class JavaScriptSerializer
	{
		private JavaScriptSerializer()
		{ }

		public static JavaScriptSerializer CreateInstance()
		{
			return new JavaScriptSerializer();
		}

		public string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value);
		}

		public T Deserialize<T>(string text)
		{
			return JsonConvert.DeserializeObject<T>(text);
		}
	}
}
