/*
 * Defines the name-to-value maps and row lists the client passes around. HashObject is a
 * Dictionary whose keys compare with OrdinalIgnoreCase and whose indexer returns null for a
 * missing name instead of throwing; GetValue<T> builds on that indexer and converts through
 * ConvertUtils. HashObjectList holds such rows and, through IHashObjectList, is also a non-generic
 * IList. The ArrayList subclass adds sorting by a Comparison delegate, and the extension methods
 * give further names for setting, deep cloning and copying into any dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Common;

namespace Carpa.Collections
{
	/// <summary>
	/// 名称到值的映射，名称不区分大小写；取不到的名称返回 null
	/// </summary>
	/// <summary>
	/// 只读的名称到值的映射（如选择器带回的行）
	/// </summary>
	public interface IReadOnlyHashObject
	{
		object this[string name] { get; }

		/// <summary>
		/// 同 this[name]
		/// </summary>
		object GetValue(string name);

		T GetValue<T>(string name);

		T GetValue<T>(string name, T defaultValue);
	}

	public interface IHashObject : IDictionary<string, object>, IReadOnlyHashObject
	{
		new object this[string name] { get; set; }

		/// <summary>
		/// 浅复制：新的映射，值不复制
		/// </summary>
		IHashObject Clone();

		/// <summary>
		/// deep 为 true 时其中的 IHashObject 值也各自深复制，否则同 Clone()
		/// </summary>
		IHashObject Clone(bool deep);

		/// <summary>
		/// 把各项写进 target（同名的覆盖）
		/// </summary>
		void CopyTo(IHashObject target);
	}

	/// <summary>
	/// 行的列表；也是 System.Collections.IList（可作表格的数据源）
	/// </summary>
	public interface IHashObjectList : IList<IHashObject>, IList
	{
		/// <summary>
		/// Redeclared because IList&lt;IHashObject&gt; and IList both declare these members; the
		/// new declarations settle the ambiguity for callers holding an IHashObjectList.
		/// </summary>
		new int Count { get; }

		new IHashObject this[int index] { get; set; }

		new void Clear();

		new void RemoveAt(int index);
	}

	public class HashObject : Dictionary<string, object>, IHashObject
	{
		/// <summary>
		/// Names match without regard to case, so "BillId" and "billid" are one entry.
		/// </summary>
		public HashObject()
			: base(StringComparer.OrdinalIgnoreCase)
		{ }

		/// <summary>
		/// Copies the entries into a new case-insensitive map; a source with two keys differing
		/// only in case makes this constructor throw ArgumentException.
		/// </summary>
		public HashObject(IDictionary<string, object> values)
			: base(values, StringComparer.OrdinalIgnoreCase)
		{ }

		/// <summary>
		/// names 与 values 按位置一一对应
		/// </summary>
		public HashObject(string[] names, params object[] values)
			: this()
		{
			// Example: two names with three values throw; a repeated name overwrites the earlier
			// value because the indexer is used rather than Add.
			if (names.Length != values.Length) throw new ArgumentException("名称与值的个数不同");

			for (int i = 0; i < names.Length; i++)
			{
				this[names[i]] = values[i];
			}
		}

		/// <summary>
		/// 名称与值交替排列：名称1, 值1, 名称2, 值2 ...
		/// </summary>
		public HashObject(params object[] namesAndValues)
			: this()
		{
			// Example: ("id", 5, "name", "x") gives two entries; a non-string in a name position
			// throws InvalidCastException.
			if (namesAndValues.Length % 2 != 0) throw new ArgumentException("名称与值必须成对");

			for (int i = 0; i < namesAndValues.Length; i += 2)
			{
				this[(string)namesAndValues[i]] = namesAndValues[i + 1];
			}
		}

		public new object this[string name]
		{
			get
			{
				object value;

				// TryGetValue avoids the KeyNotFoundException of the dictionary indexer, so a
				// missing name and a stored null both read as null.
				return TryGetValue(name, out value) ? value : null;
			}
			set { base[name] = value; }
		}

		public object GetValue(string name)
		{
			return this[name];
		}

		public T GetValue<T>(string name)
		{
			return GetValue<T>(name, default(T));
		}

		/// <summary>
		/// 名称不存在或值为 null 时返回 defaultValue，否则转换成 T
		/// </summary>
		public T GetValue<T>(string name, T defaultValue)
		{
			object value = this[name];

			// DBNull counts as missing, so a database null also yields defaultValue.
			if (value == null || value is DBNull) return defaultValue;

			// ConvertUtils handles the shapes server values arrive in, e.g. a long 3 read as int
			// or a string read as an enum.
			return ConvertUtils.ChangeType<T>(value);
		}

		public IHashObject Clone()
		{
			// The copy shares the value objects, so a nested map changed through either copy shows
			// in both.
			return new HashObject(this);
		}

		public IHashObject Clone(bool deep)
		{
			HashObject copy = new HashObject(this);

			if (deep == false) return copy;

			foreach (KeyValuePair<string, object> pair in this)
			{
				IHashObject value = pair.Value as IHashObject;

				// Only IHashObject values are cloned; a HashObjectList or other list value stays
				// shared with the original.
				if (value != null) copy[pair.Key] = value.Clone(true);
			}

			return copy;
		}

		public void CopyTo(IHashObject target)
		{
			foreach (KeyValuePair<string, object> pair in this)
			{
				// Entries of target under other names are kept.
				target[pair.Key] = pair.Value;
			}
		}
	}

	/// <summary>
	/// Silverlight 中没有 System.Collections.ArrayList，客户端用这个
	/// </summary>
	public class ArrayList : System.Collections.ArrayList
	{
		public ArrayList()
		{ }

		public ArrayList(System.Collections.ICollection items)
			: base(items)
		{ }

		/// <summary>
		/// 按 comparison 排序
		/// </summary>
		public void Sort(Comparison<object> comparison)
		{
			// The wrapper adapts the delegate to the IComparer that the base Sort takes.
			base.Sort(new ComparisonComparer(comparison));
		}

		private sealed class ComparisonComparer : System.Collections.IComparer
		{
			private readonly Comparison<object> comparison;

			public ComparisonComparer(Comparison<object> comparison)
			{
				this.comparison = comparison;
			}

			public int Compare(object x, object y)
			{
				return comparison(x, y);
			}
		}
	}

	public class HashObjectList : List<IHashObject>, IHashObjectList
	{
		public HashObjectList()
		{ }

		public HashObjectList(IEnumerable<IHashObject> items)
			: base(items)
		{ }

		/// <summary>
		/// 加一行：names 与 values 按位置一一对应
		/// </summary>
		public void Add(string[] names, params object[] values)
		{
			Add(new HashObject(names, values));
		}
	}

	public static class HashObjectExtensions
	{
		/// <summary>
		/// 设置 name 的值（同 hash[name] = value）
		/// </summary>
		public static void SetValues(this IHashObject hash, string name, object value)
		{
			hash[name] = value;
		}

		/// <summary>
		/// 深复制（同 Clone(true)）
		/// </summary>
		public static IHashObject CloneEntity(this IHashObject hash)
		{
			return hash.Clone(true);
		}

		/// <summary>
		/// 设置 name 的值（同 hash[name] = value）
		/// </summary>
		public static void SetValue(this IHashObject hash, string name, object value)
		{
			hash[name] = value;
		}

		/// <summary>
		/// 把各项写进 target（同名的覆盖）
		/// </summary>
		public static void CopyTo(this IHashObject hash, IDictionary<string, object> target)
		{
			// With a case-sensitive target, a name that differs only in case from an existing key
			// is added as a second entry. When target is an IHashObject, the call binds to the
			// instance CopyTo instead.
			foreach (KeyValuePair<string, object> pair in hash)
			{
				target[pair.Key] = pair.Value;
			}
		}
	}
}
