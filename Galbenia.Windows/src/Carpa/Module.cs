/*
 * Holds process-wide singletons. Module maps an interface type to one registered implementation,
 * and LanguageCenter maps text keys to display strings. Page sends messages to the MessageBox
 * list.
 */
using System;
using System.Collections.Generic;

namespace Carpa
{
	/// <summary>
	/// 客户端的模块：各产品部分登记它们提供的接口，其他部分按接口类型取得；没有登记的为 null
	/// </summary>
	public class Module
	{
		private static readonly Module current = new Module();

		private readonly Dictionary<Type, object> interfaces = new Dictionary<Type, object>();

		public static Module Current
		{
			get { return current; }
		}

		public void RegisterInterface<T>(T implementation) where T : class
		{
			// Entries are keyed by the exact typeof(T). Registering again replaces the earlier
			// entry, and an object registered under a derived type is not found under its base
			// type.
			interfaces[typeof(T)] = implementation;
		}

		public T GetInterface<T>() where T : class
		{
			object implementation;

			return interfaces.TryGetValue(typeof(T), out implementation) ? (T)implementation : null;
		}
	}

	/// <summary>
	/// 界面文字：按键取当前语言的文字；没有登记该键时是键本身
	/// </summary>
	public class LanguageCenter
	{
		private static readonly LanguageCenter current = new LanguageCenter();

		/// <summary>
		/// Keys ignore case, so "Ok" and "OK" share one entry.
		/// </summary>
		private readonly Dictionary<string, string> texts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public static LanguageCenter Current
		{
			get { return current; }
		}

		public void AddText(string key, string text)
		{
			texts[key] = text;
		}

		public string Translate(string key)
		{
			string text;

			// The null check avoids the dictionary's ArgumentNullException, so a null key comes
			// back as null.
			return key != null && texts.TryGetValue(key, out text) ? text : key;
		}
	}

	/// <summary>
	/// 当前页面的提示
	/// </summary>
	public static class Page
	{
		public static void ShowMessage(string message)
		{
			Galbenia.Windows.Common.MessageBox.Show(message);
		}
	}
}
