/*
 * Converts attribute text to a property's type and assigns it through reflection; GamlReader uses
 * both when setting control properties.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Carpa.Common;

namespace Galbenia.Windows.Gaml
{
	public static class GamlUtils
	{
		/// <summary>
		/// 把 gaml 或配置中的属性文本转换成属性的类型
		/// </summary>
		public static object ConvertPropValue(string value, string name, Type propertyType)
		{
			// String and object properties get the text unchanged, even when it is null.
			if (propertyType == typeof(string) || propertyType == typeof(object)) return value;

			if (value == null) return null;

			try
			{
				// The true argument makes a missing type throw, and the catch below wraps that
				// error.
				if (propertyType == typeof(Type)) return Type.GetType(value, true);

				// Each selector-typed property gets a new instance from the registry.
				if (typeof(Galbenia.Windows.Controls.XWSelector).IsAssignableFrom(propertyType)) return Galbenia.Windows.Controls.XWSelectorManager.CreateSelector(value);

				TypeConverter converter = TypeDescriptor.GetConverter(propertyType);

				// Primitives and enums skip the converter and go to ChangeType; other types that
				// can convert from a string are parsed with the invariant culture.
				if (converter != null && converter.CanConvertFrom(typeof(string)) && propertyType.IsPrimitive == false && propertyType.IsEnum == false)
				{
					return converter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
				}

				return ConvertUtils.ChangeType(value, propertyType);
			}
			catch (Exception ex)
			{
				// Every failure is rethrown with the property name, the text and the target type.
				throw new InvalidOperationException(string.Format("属性“{0}”的值“{1}”不能转换成“{2}”", name, value, propertyType.FullName), ex);
			}
		}

		public static void SetControlProp(object instance, PropertyInfo info, string name, object value)
		{
			// Checked before SetValue so that the error names the read-only property.
			if (info.CanWrite == false) throw new InvalidOperationException(string.Format("属性“{0}”是只读的", name));

			info.SetValue(instance, value, null);
		}
	}
}
