/*
 * Keeps a process-wide lookup of records, first by type name and then by key, both compared
 * case-insensitively. Any missing key is filled with one synchronous server call. GetRecord reads
 * one field from each record that GetRowData returns. InvalidateBaseInfoCache drops a single key
 * so the next lookup fetches it again, and ClearCache empties every type.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;

namespace Galbenia.Windows.Common
{
	/// <summary>
	/// 客户端的基本信息缓存：按类型（如 ptype）和编号缓存记录，没有缓存的记录同步向服务器的
	/// Galbenia.XiWa.Script.XWDataService.GetCache 取
	/// </summary>
	public static class XWClientBaseInfoCache
	{
		private static readonly Dictionary<string, Dictionary<string, IHashObject>> caches = new Dictionary<string, Dictionary<string, IHashObject>>(StringComparer.OrdinalIgnoreCase);

		private static readonly WebServiceProxy service = new WebServiceProxy("Galbenia/Galbenia.XiWa.Script.XWDataService.ajax");

		/// <summary>
		/// 一条记录，服务器上也没有时为 null
		/// </summary>
		public static IHashObject GetRowData(string typeName, string keyValue)
		{
			if (string.IsNullOrEmpty(keyValue)) return null;

			Dictionary<string, IHashObject> cache;

			// The inner table for a type is created on first use, even if the key then turns out
			// to be absent on the server.
			if (caches.TryGetValue(typeName, out cache) == false)
			{
				cache = new Dictionary<string, IHashObject>(StringComparer.OrdinalIgnoreCase);

				caches[typeName] = cache;
			}

			IHashObject record;

			if (cache.TryGetValue(keyValue, out record)) return record;

			IHashObject result = service.Invoke("GetCache", new HashObject(new[] { "typeName", "keyValues" }, typeName, new object[] { keyValue }));

			record = result == null ? null : result[keyValue] as IHashObject;

			// Only records that were found are stored, so a key the server lacks is requested
			// again on every call.
			if (record != null) cache[keyValue] = record;

			return record;
		}

		/// <summary>
		/// 编号 → 该记录的 field 字段，没有的记录不在其中
		/// </summary>
		public static IHashObject GetRecord(string typeName, string field, params string[] keyValues)
		{
			IHashObject result = new HashObject();

			foreach (string keyValue in keyValues)
			{
				IHashObject record = GetRowData(typeName, keyValue);

				// A key with no record is left out of the result rather than mapped to null; a
				// repeated key just overwrites its own entry.
				if (record != null) result[keyValue] = record[field];
			}

			return result;
		}

		/// <summary>
		/// 记录在服务器上改了：下次重新取
		/// </summary>
		public static void InvalidateBaseInfoCache(string typeName, string keyValue)
		{
			Dictionary<string, IHashObject> cache;

			// A null key is ignored here rather than passed to Remove, and an unknown type name
			// does nothing.
			if (caches.TryGetValue(typeName, out cache) && keyValue != null) cache.Remove(keyValue);
		}

		public static void ClearCache()
		{
			caches.Clear();
		}
	}
}
