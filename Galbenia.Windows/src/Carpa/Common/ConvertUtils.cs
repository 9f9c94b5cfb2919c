/*
 * Converts loosely typed values, mostly from JSON or the server, into a requested type by trying
 * special cases in order and then falling back to Convert.ChangeType with the invariant culture. A
 * value already of the type is returned as is, and Nullable<T> targets work through their
 * underlying type.
 */
using System;
using System.Collections;
using System.Globalization;

namespace Carpa.Common
{
	/// <summary>
	/// 值的类型转换：服务器传来的数字可能是 long 或 double，日期可能是字符串
	/// </summary>
	public static class ConvertUtils
	{
		public static T ChangeType<T>(object value)
		{
			return (T)ChangeType(value, typeof(T));
		}

		public static object ChangeType(object value, Type type)
		{
			if (value == null || value is DBNull)
			{
				// Null or DBNull gives default for non-nullable value types (0, false) and null
				// for everything else.
				return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
			}

			if (type.IsInstanceOfType(value)) return value;

			Type target = Nullable.GetUnderlyingType(type) ?? type;

			if (target.IsEnum)
			{
				string text = value as string;

				// Strings parse by member name ignoring case, e.g. "active"; numbers go through
				// long.
				return text != null ? Enum.Parse(target, text, true) : Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}

			if (target == typeof(Guid)) return new Guid(value.ToString());

			if (target == typeof(TimeSpan)) return TimeSpan.Parse(value.ToString(), CultureInfo.InvariantCulture);

			if (target == typeof(bool) && value is string)
			{
				string text = ((string)value).Trim();

				// Only "1", "0" and blank are handled here; "true" and "false" fall through to
				// Convert, which accepts them, and other strings throw.
				if (text == "1") return true;

				if (text == "0" || text.Length == 0) return false;
			}

			if (target == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);

			// An empty string for a number or date gives its default instead of a FormatException.
			if (value is string && ((string)value).Length == 0 && target.IsValueType) return Activator.CreateInstance(target);

			return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
		}
	}
}
