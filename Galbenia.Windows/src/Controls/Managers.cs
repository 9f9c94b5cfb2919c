/*
 * Holds a name-to-resource registry for themes and a menu bar that forwards item clicks to
 * listeners. Theme names are compared without regard to case. The two navigation bars add nothing
 * to Control.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 皮肤：名称 → 程序集中的资源路径；ClientSettings.DefaultSkinName 选用其一
	/// </summary>
	public static class ThemeManager
	{
		private static readonly Dictionary<string, KeyValuePair<Assembly, string>> themes = new Dictionary<string, KeyValuePair<Assembly, string>>(StringComparer.OrdinalIgnoreCase);

		public static void RegisterTheme(string name, Assembly assembly, string path)
		{
			// Registering a name again, in any letter case, replaces the earlier assembly and
			// path.
			themes[name] = new KeyValuePair<Assembly, string>(assembly, path);
		}
	}

	/// <summary>
	/// 主窗体的菜单条
	/// </summary>
	public class MenuBar : Control
	{
		public MenuBar()
		{
			Items = new List<MenuItem>();
		}

		public IList<MenuItem> Items { get; private set; }

		public event EventHandler<MenuItemClickEventArgs> ItemClick;

		/// <summary>
		/// 用户选了菜单中的一项：先引发该项的 Click，再引发 ItemClick
		/// </summary>
		public void DoItemClick(MenuItem item)
		{
			// MenuItem.DoClick raises the item's Click only when the item is enabled.
			item.DoClick();

			// ItemClick is raised even when the item is disabled and its own Click was skipped.
			if (ItemClick != null) ItemClick(this, new MenuItemClickEventArgs(item));
		}
	}

	public class TopNavigationBar : Control { }

	public class LeftNavigationBar : Control { }
}
