/*
 * Describes a configured action and resolves the types of its attached actions in two steps:
 * NeedDownloadAttachActionPlugins lists the plugins still to be loaded, and once their assemblies
 * are set, InitAttachActionsType looks up each attached type by its full name.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Framework.Common;
using Galbenia.Windows.Framework.Plugins;

namespace Galbenia.Windows.Framework.Models
{
	/// <summary>
	/// 配置中的一个动作：名称、所在插件、类型全名、要设置的属性，以及执行前要一同下载的附加动作
	/// </summary>
	public class Action
	{
		public Action()
		{
			Properties = new List<Property>();
			AttachActionNames = new List<string>();
			AttachActions = new List<Action>();
		}

		public string Name { get; set; }

		public string TypeFullName { get; set; }

		public Plugin Plugin { get; set; }

		public IList<Property> Properties { get; private set; }

		public IList<string> AttachActionNames { get; private set; }

		public IList<Action> AttachActions { get; private set; }

		public Type ActionType { get; set; }

		/// <summary>
		/// 附加动作所在的、还未下载的插件（不含本动作的插件，不重复）；每次返回新的列表
		/// </summary>
		public IList<Plugin> NeedDownloadAttachActionPlugins
		{
			get
			{
				List<Plugin> result = new List<Plugin>();

				foreach (Action action in AttachActions)
				{
					Plugin plugin = action.Plugin;

					// A plugin counts as not downloaded while its PluginAssembly is null; for
					// example, three attached actions in one unloaded plugin P yield [P] once, and
					// nothing if P is this action's own plugin.
					if (plugin.PluginAssembly == null && plugin != Plugin && result.Contains(plugin) == false) result.Add(plugin);
				}

				return result;
			}
		}

		/// <summary>
		/// 附加动作的插件都已下载后，取得它们的类型
		/// </summary>
		public void InitAttachActionsType()
		{
			foreach (Action action in AttachActions)
			{
				// Types already resolved are kept, so calling this again only fills the ones still
				// missing.
				if (action.ActionType == null)
				{
					action.ActionType = ConfigUtils.GetType(action.Plugin.PluginAssembly, action.TypeFullName);
				}
			}
		}
	}

	public class Property
	{
		public string Name { get; set; }

		public string Value { get; set; }
	}

	/// <summary>
	/// 权限，After 是要排在其后的权限名
	/// </summary>
	public class Limit : Carpa.Common.ISortByAfter
	{
		public string Name { get; set; }

		public string Text { get; set; }

		public string After { get; set; }
	}
}
