/*
 * Parses plugin description XML into Plugin objects and registers every declared action in one
 * case-insensitive dictionary shared by all plugins this manager loads. Call LoadPlugin for each
 * plugin first, then Init, which resolves each action's attach names against that dictionary
 * through GetAction. ProductManager separately reads the desktop and login action names from the
 * root element of a client config.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;
using Galbenia.Windows.Framework.Models;

namespace Galbenia.Windows.Framework.Plugins
{
	/// <summary>
	/// 一个插件：配置包中的一个描述文件，如
	/// &lt;Plugin Name="MainFaceClient" Assembly="MainFaceClient"&gt;
	///   &lt;Action Name="LogOn" Type="MainFaceClient.SystemInfo.LogOnAction"&gt;
	///     &lt;Property Name="..." Value="..." /&gt; &lt;AttachAction Name="..." /&gt;
	///   &lt;/Action&gt;
	/// &lt;/Plugin&gt;
	/// Name 是下载插件时的名称，Assembly 是插件包中主程序集的文件名（不含扩展名），缺省与 Name 相同
	/// </summary>
	public class Plugin
	{
		public Plugin()
		{
			Actions = new List<Models.Action>();
		}

		public string Name { get; set; }

		public string Assembly { get; set; }

		/// <summary>
		/// 描述文件在配置包中的名称
		/// </summary>
		public string FileName { get; set; }

		/// <summary>
		/// 已加载的主程序集，未下载时为 null
		/// </summary>
		public Assembly PluginAssembly { get; set; }

		public DateTime LastModifiedTime { get; set; }

		public IList<Models.Action> Actions { get; private set; }
	}

	public class PluginManager
	{
		private readonly List<Plugin> plugins = new List<Plugin>();

		/// <summary>
		/// Keyed by action name ignoring case, so "LogOn" and "logon" are the same key.
		/// </summary>
		private readonly Dictionary<string, Models.Action> actions = new Dictionary<string, Models.Action>(StringComparer.OrdinalIgnoreCase);

		public IList<Plugin> Plugins
		{
			get { return plugins; }
		}

		public Plugin LoadPlugin(string fileName, string content)
		{
			XElement root = XElement.Parse(content);

			Plugin plugin = new Plugin();

			plugin.FileName = fileName;

			// Name falls back to the file name without its extension, e.g. "Sales.xml" gives
			// "Sales", and Assembly then falls back to that Name.
			plugin.Name = (string)root.Attribute("Name") ?? System.IO.Path.GetFileNameWithoutExtension(fileName);

			plugin.Assembly = (string)root.Attribute("Assembly") ?? plugin.Name;

			foreach (XElement element in root.Elements("Action"))
			{
				Models.Action action = new Models.Action();

				action.Name = (string)element.Attribute("Name");

				action.TypeFullName = (string)element.Attribute("Type");

				// A missing or empty Name or Type attribute stops the whole load with an
				// exception.
				if (string.IsNullOrEmpty(action.Name) || string.IsNullOrEmpty(action.TypeFullName)) throw new InvalidOperationException(string.Format("“{0}”中的动作必须有 Name 和 Type 属性", fileName));

				// The duplicate check covers every plugin loaded earlier, not just this file.
				if (actions.ContainsKey(action.Name)) throw new InvalidOperationException(string.Format("动作“{0}”重复定义（“{1}”）", action.Name, fileName));

				action.Plugin = plugin;

				foreach (XElement property in element.Elements("Property"))
				{
					action.Properties.Add(new Property { Name = (string)property.Attribute("Name"), Value = (string)property.Attribute("Value") });
				}

				foreach (XElement attach in element.Elements("AttachAction"))
				{
					action.AttachActionNames.Add((string)attach.Attribute("Name"));
				}

				plugin.Actions.Add(action);

				actions.Add(action.Name, action);
			}

			plugins.Add(plugin);

			return plugin;
		}

		/// <summary>
		/// 所有插件加载后，把附加动作的名称解析成动作
		/// </summary>
		public void Init()
		{
			foreach (Models.Action action in actions.Values)
			{
				// Cleared first, so calling Init again rebuilds the list instead of adding the
				// same actions twice.
				action.AttachActions.Clear();

				foreach (string name in action.AttachActionNames)
				{
					// An attach name that matches no loaded action, or an AttachAction with no
					// Name attribute, makes Init throw.
					action.AttachActions.Add(GetAction(name));
				}
			}
		}

		/// <summary>
		/// 没有这个动作时抛出 InvalidOperationException
		/// </summary>
		public Models.Action GetAction(string actionName)
		{
			Models.Action action;

			// A null name is rejected here with the same error, so it never reaches the dictionary
			// lookup.
			if (actionName == null || actions.TryGetValue(actionName, out action) == false) throw new InvalidOperationException(string.Format("没有找到动作“{0}”", actionName));

			return action;
		}
	}

	/// <summary>
	/// 配置包中的 Client.config：&lt;Client DesktopAction="..." LoginAction="..." /&gt;
	/// </summary>
	public class ProductManager
	{
		public string DesktopAction { get; private set; }

		public string LoginAction { get; private set; }

		public void Load(string content)
		{
			// Either attribute may be absent, leaving that property null.
			XElement root = XElement.Parse(content);

			DesktopAction = (string)root.Attribute("DesktopAction");

			LoginAction = (string)root.Attribute("LoginAction");
		}
	}
}
