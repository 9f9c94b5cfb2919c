/*
 * Binds a popup menu to one DataGrid of a form and shows it at the grid's position when that grid
 * raises PopopMenuLoaded for this menu. Attach picks the grid by the menu's name, else by a
 * depth-first search of the visual tree, and does nothing further if neither finds one.
 */
using Galbenia.Windows.Controls;

namespace Carpa.Action
{
	/// <summary>
	/// 表格的右键菜单的动作（Form.InitPopupMenu 创建）：菜单成为表格的右键菜单，
	/// 用户在表格上按右键（表格引发 PopopMenuLoaded 之后）时在表格的位置弹出
	/// </summary>
	public class ContextMenuAsyncAction
	{
		public Form Form { get; private set; }

		public PopupMenu Menu { get; private set; }

		public DataGrid Grid { get; private set; }

		/// <summary>
		/// 菜单“menu_表格名”属于该表格，否则属于窗体中第一个还没有右键菜单的表格
		/// </summary>
		public virtual void Attach(Form form, PopupMenu menu)
		{
			Form = form;

			Menu = menu;

			string name = menu.Name ?? string.Empty;

			// Example: a menu named "menu_gridBill" looks up the control "gridBill"; a control of
			// another type gives null and falls through to the search.
			Grid = name.StartsWith("menu_") ? form.FindControl(name.Substring("menu_".Length)) as DataGrid : null;

			if (Grid == null) Grid = FindGrid(form);

			if (Grid == null) return;

			Grid.PopupMenu = menu;

			Grid.PopopMenuLoaded += delegate(object sender, XWGridPopopMenuEventArgs e)
			{
				if (e.PopupMenu == Menu) Menu.PopupAt(Grid.Position);
			};
		}

		private static DataGrid FindGrid(System.Windows.DependencyObject element)
		{
			DataGrid grid = element as DataGrid;

			// A grid that already has a popup menu is skipped, so menus attached in turn without
			// matching names each take a different grid.
			if (grid != null && grid.PopupMenu == null) return grid;

			int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(element);

			for (int i = 0; i < count; i++)
			{
				grid = FindGrid(System.Windows.Media.VisualTreeHelper.GetChild(element, i));

				if (grid != null) return grid;
			}

			return null;
		}
	}
}
