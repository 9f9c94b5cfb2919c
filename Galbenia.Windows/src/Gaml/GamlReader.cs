/*
 * Turns gaml view files into form objects. LoadForm builds the view's address from the form type's
 * assembly name and keeps each downloaded text in a cache. Load parses the XML, creates the form,
 * and creates a control for each child element, looking up each tag through the registered tag
 * libraries. Nested elements are placed according to the parent's type, and each attribute is
 * either converted through GamlUtils or saved as a "${name}" binding. GetDefaultPath maps an
 * action type to its view path.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Xml.Linq;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Control = Galbenia.Windows.Controls.Control;

namespace Galbenia.Windows.Gaml
{
	/// <summary>
	/// 控件库：gaml 中的标签名是其命名空间中的类名
	/// </summary>
	public class TagLibrary
	{
		private static readonly List<TagLibrary> libraries = new List<TagLibrary>();

		private readonly Assembly assembly;

		private readonly string ns;

		public TagLibrary(Assembly assembly, string ns)
		{
			this.assembly = assembly;

			this.ns = ns;
		}

		public static void Register(TagLibrary library)
		{
			// Inserted at the front, so the library registered last is searched first.
			libraries.Insert(0, library);
		}

		/// <summary>
		/// 先找注册的控件库（后注册的优先），再找 Galbenia.Windows.Controls
		/// </summary>
		internal static Type FindType(string tagName)
		{
			foreach (TagLibrary library in libraries)
			{
				// For example, namespace "Sales.Controls" and tag "OrderGrid" look up
				// "Sales.Controls.OrderGrid".
				Type type = library.assembly.GetType(library.ns + "." + tagName);

				if (type != null) return type;
			}

			// May return null; CreateControl then reports that the tag is not a control.
			return typeof(Form).Assembly.GetType(typeof(Form).Namespace + "." + tagName);
		}
	}

	/// <summary>
	/// 读取 gaml 视图：根元素是窗体，每个子元素按标签名创建控件，属性设置到控件的同名属性，
	/// 子元素放进容器的 Items（列表控件的 ListItem 子元素是它的项）。视图由 Web 应用程序提供，地址是“程序集名/路径”
	/// </summary>
	public static class GamlReader
	{
		/// <summary>
		/// Holds only the view text, so each LoadForm call still parses it and builds a new form.
		/// </summary>
		private static readonly Dictionary<string, string> cache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public static T LoadForm<T>(string path) where T : Form
		{
			// For example, T in assembly "Sales" with path "/Views/Order.gaml" gives
			// "Sales/Views/Order.gaml".
			string url = typeof(T).Assembly.GetName().Name + "/" + path.TrimStart('/');

			Uri uri = BrowserUtils.ToAbsoluteUri(BrowserUtils.ConvertUrl(url));

			string text;

			if (cache.TryGetValue(uri.AbsoluteUri, out text) == false)
			{
				using (WebClient client = new BrowserWebClient())
				{
					try
					{
						text = client.DownloadString(uri);
					}
					catch (WebException ex)
					{
						// Wrapped so the error names the view address.
						throw new InvalidOperationException(string.Format("读取视图“{0}”失败：{1}", url, ex.Message), ex);
					}
				}

				// Stored only after a successful download, so a failed view is fetched again on
				// the next call.
				cache[uri.AbsoluteUri] = text;
			}

			return Load<T>(text, url);
		}

		internal static T Load<T>(string text, string source) where T : Form
		{
			XElement root = XElement.Parse(text);

			// T needs a public parameterless constructor.
			T form = Activator.CreateInstance<T>();

			// Attributes of the root element are applied to the form itself.
			SetProperties(form, root, source, form);

			foreach (XElement element in root.Elements())
			{
				form.Controls.Add(CreateControl(element, source, form));
			}

			return form;
		}

		private static Control CreateControl(XElement element, string source, Form form)
		{
			Type type = TagLibrary.FindType(element.Name.LocalName);

			if (type == null || typeof(Control).IsAssignableFrom(type) == false) throw new InvalidOperationException(string.Format("视图“{0}”中的标签“{1}”不是控件", source, element.Name.LocalName));

			Control control = (Control)Activator.CreateInstance(type);

			SetProperties(control, element, source, form);

			foreach (XElement child in element.Elements())
			{
				// ListItem is treated specially only under a ListEdit; anywhere else it is looked
				// up as an ordinary tag.
				if (control is ListEdit && child.Name.LocalName == "ListItem")
				{
					ListItem listItem = new ListItem();

					SetProperties(listItem, child, source, form);

					((ListEdit)control).Items.Add(listItem);

					continue;
				}

				Control item = CreateControl(child, source, form);

				// Where a child goes depends on the parent: a Block takes any control, while a
				// DataGrid, PopupMenu or MenuItem takes only Columns or MenuItems. Any other
				// pairing, such as a non-Column child of a DataGrid, throws.
				if (control is Block)
				{
					((Block)control).Items.Add(item);
				}
				else if (control is DataGrid && item is Column)
				{
					((DataGrid)control).Columns.Add((Column)item);
				}
				else if (control is PopupMenu && item is MenuItem)
				{
					((PopupMenu)control).Items.Add((MenuItem)item);
				}
				else if (control is MenuItem && item is MenuItem)
				{
					((MenuItem)control).Items.Add((MenuItem)item);
				}
				else
				{
					throw new InvalidOperationException(string.Format("视图“{0}”中的“{1}”不能包含“{2}”", source, element.Name.LocalName, child.Name.LocalName));
				}
			}

			return control;
		}

		/// <summary>
		/// 写作“${name}”的属性值取自页面打开后服务器给出的变量 name（ServerContext），由窗体记着，打开后再设
		/// </summary>
		private static void SetProperties(object control, XElement element, string source, Form form)
		{
			Type type = control.GetType();

			foreach (XAttribute attribute in element.Attributes())
			{
				// xmlns declarations are not properties, so they are skipped.
				if (attribute.IsNamespaceDeclaration) continue;

				string name = attribute.Name.LocalName;

				// The lookup is case-sensitive and finds public instance properties only; any
				// other attribute throws.
				PropertyInfo info = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);

				if (info == null) throw new InvalidOperationException(string.Format("视图“{0}”中：“{1}”没有属性“{2}”", source, type.Name, name));

				string value = attribute.Value;

				if (value.StartsWith("${") && value.EndsWith("}"))
				{
					// For example, "${Customer}" records the variable "Customer"; no value is
					// converted or set now.
					form.AddContextBinding(control, info, value.Substring(2, value.Length - 3));

					continue;
				}

				GamlUtils.SetControlProp(control, info, name, GamlUtils.ConvertPropValue(attribute.Value, name, info.PropertyType));
			}
		}

		/// <summary>
		/// 命名空间 Root.A.B 中的 NameAction（或 NameForm）对应“A/B/Name.gaml”，Root 是程序集名
		/// </summary>
		public static string GetDefaultPath(Type actionType)
		{
			string root = actionType.Assembly.GetName().Name + ".";

			string ns = actionType.Namespace ?? string.Empty;

			// Removes the assembly-name prefix, gives empty when the namespace equals the assembly
			// name, and otherwise keeps the whole namespace.
			ns = ns.StartsWith(root) ? ns.Substring(root.Length) : ns == root.TrimEnd('.') ? string.Empty : ns;

			string name = actionType.Name;

			int index = name.IndexOf('`');

			// Drops the generic arity, so "ListAction`1" becomes "ListAction".
			if (index > 0) name = name.Substring(0, index);

			// Only the "Action" suffix is removed; a type named OrderForm maps to
			// "OrderForm.gaml".
			if (name.EndsWith("Action")) name = name.Substring(0, name.Length - "Action".Length);

			// For example, MyApp.Sales.Orders.OrderListAction in assembly MyApp gives
			// "Sales/Orders/OrderList.gaml".
			return (ns.Length == 0 ? string.Empty : ns.Replace('.', '/') + "/") + name + ".gaml";
		}
	}
}
