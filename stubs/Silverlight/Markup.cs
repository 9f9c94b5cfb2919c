// Stand-in for the Silverlight host: XamlReader makes the objects that XAML text names. Elements
// in a clr-namespace (xmlns:p='clr-namespace:N;assembly=A') are the type N.Element of the loaded
// assembly A, other elements are System.Windows.Controls types; attributes set properties; child
// elements go into a panel's Children or a content control's Content.
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows.Markup
{
	public static class XamlReader
	{
		private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

		public static object Load(string xaml)
		{
			return Create(XElement.Parse(xaml));
		}

		private static object Create(XElement element)
		{
			Type type = FindType(element.Name);

			object instance = Activator.CreateInstance(type);

			foreach (XAttribute attribute in element.Attributes())
			{
				// x:Name and other x: attributes are skipped, so such an element gets no Name,
				// unlike Silverlight.
				if (attribute.IsNamespaceDeclaration || attribute.Name.NamespaceName == XamlNamespace) continue;

				// An attached property such as Grid.Row is looked up as a plain property and
				// throws, where Silverlight sets it.
				PropertyInfo property = type.GetProperty(attribute.Name.LocalName);

				if (property == null) throw new InvalidOperationException(string.Format("{0} has no property {1}", type.FullName, attribute.Name.LocalName));

				property.SetValue(instance, Convert(attribute.Value, property.PropertyType), null);
			}

			foreach (XElement child in element.Elements())
			{
				object item = Create(child);

				Controls.Panel panel = instance as Controls.Panel;

				if (panel != null)
				{
					panel.Children.Add((UIElement)item);
				}
				else if (instance is Controls.ContentControl)
				{
					((Controls.ContentControl)instance).Content = item;
				}
				else if (instance is Controls.UserControl)
				{
					((Controls.UserControl)instance).Content = (UIElement)item;
				}
				else
				{
					throw new InvalidOperationException(string.Format("{0} takes no child {1}", type.FullName, child.Name.LocalName));
				}
			}

			return instance;
		}

		private static Type FindType(XName name)
		{
			string ns = name.NamespaceName;

			Type type = null;

			if (ns.StartsWith("clr-namespace:"))
			{
				string[] parts = ns.Substring("clr-namespace:".Length).Split(';');

				string assemblyName = parts.Length > 1 && parts[1].StartsWith("assembly=") ? parts[1].Substring("assembly=".Length) : null;

				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (assemblyName == null || assembly.GetName().Name == assemblyName)
					{
						type = assembly.GetType(parts[0] + "." + name.LocalName);

						if (type != null) break;
					}
				}
			}
			else
			{
				// Silverlight's default namespace also covers Shapes, Media and others; here only
				// Controls types are found.
				type = typeof(XamlReader).Assembly.GetType("System.Windows.Controls." + name.LocalName);
			}

			if (type == null) throw new InvalidOperationException(string.Format("The type {0} in {1} is not found", name.LocalName, ns));

			return type;
		}

		private static object Convert(string text, Type type)
		{
			if (type == typeof(string) || type == typeof(object)) return text;

			if (type.IsEnum) return Enum.Parse(type, text, true);

			TypeConverter converter = TypeDescriptor.GetConverter(type);

			if (converter.CanConvertFrom(typeof(string))) return converter.ConvertFromString(null, CultureInfo.InvariantCulture, text);

			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}
