/*
 * Mirrors gaml-level collections onto Silverlight panel children: PanelChildCollection overrides
 * Collection<T>'s hooks so that each insert, removal, replacement and clear is repeated on the
 * host panel's Children at the same index. Block wraps a StackPanel that its horizontal subclasses
 * turn sideways, and exposes it through Items. PageControl keeps only the item at SelectedTabIndex
 * visible and raises selection events when the index changes. MenuItem and PopupMenu keep their
 * sub-items in a StackPanel that becomes their content; PopupMenu forwards item clicks and tracks
 * whether it is open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 容器中的控件（gaml 的控件）；加入的控件以容器为父
	/// </summary>
	public sealed class ControlCollection : PanelChildCollection<Control>
	{
		internal ControlCollection(System.Windows.Controls.Panel host) : base(host)
		{
		}
	}

	/// <summary>
	/// 一个 Silverlight 面板的子元素：集合的增删改同样改面板的 Children
	/// </summary>
	public abstract class PanelChildCollection<T> : Collection<T> where T : UIElement
	{
		/// <summary>
		/// The panel whose Children mirror this collection index for index.
		/// </summary>
		private readonly System.Windows.Controls.Panel host;

		internal PanelChildCollection(System.Windows.Controls.Panel host)
		{
			this.host = host;
		}

		protected override void InsertItem(int index, T item)
		{
			// The base list is changed first, then the panel at the same index. The two stay
			// aligned only while the panel's Children are changed through this collection alone.
			base.InsertItem(index, item);

			host.Children.Insert(index, item);
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

			// The same index is removed from the panel as from the list.
			host.Children.RemoveAt(index);
		}

		protected override void SetItem(int index, T item)
		{
			base.SetItem(index, item);

			// Replacing an item also replaces the panel child at that index.
			host.Children[index] = item;
		}

		protected override void ClearItems()
		{
			base.ClearItems();

			// Clearing the collection also empties the panel.
			host.Children.Clear();
		}
	}

	/// <summary>
	/// 块中的元素：gaml 的控件，也可以是页面自己创建的 Silverlight 元素（如 Grid）；加入的元素以块为父
	/// </summary>
	public sealed class BlockItemCollection : PanelChildCollection<UIElement>
	{
		internal BlockItemCollection(System.Windows.Controls.Panel host) : base(host)
		{
		}
	}

	/// <summary>
	/// 面板类控件的基类
	/// </summary>
	public class PanelBase : Control { }

	/// <summary>
	/// 容纳其他控件的块，子控件在 Items 中
	/// </summary>
	public class Block : Primitives.BlockBase
	{
		/// <summary>
		/// The StackPanel is created vertical; HPanel and HBlock switch it to horizontal through
		/// Orientation.
		/// </summary>
		private readonly StackPanel panel = new StackPanel();

		public Block()
		{
			Content = panel;

			// Items writes straight through to the panel's children, which is what the block
			// displays.
			Items = new BlockItemCollection(panel);
		}

		public BlockItemCollection Items { get; private set; }

		/// <summary>
		/// 宽度随其中的控件（没有绘制，只记着）
		/// </summary>
		public bool AutoWidth { get; set; }

		public string Caption { get; set; }

		/// <summary>
		/// 面板的背景（画刷）
		/// </summary>
		public new System.Windows.Media.Brush BackColor { get; set; }

		protected System.Windows.Controls.Orientation Orientation
		{
			get { return panel.Orientation; }
			set { panel.Orientation = value; }
		}
	}

	public class VPanel : Block { }

	/// <summary>
	/// 窗体最外层的面板
	/// </summary>
	public class RootPanel : VPanel { }

	public class HPanel : Block
	{
		public HPanel()
		{
			// Only the StackPanel's direction changes; items are still added through Items.
			Orientation = System.Windows.Controls.Orientation.Horizontal;
		}
	}

	public class VBlock : Block { }

	public class HBlock : Block
	{
		public HBlock()
		{
			Orientation = System.Windows.Controls.Orientation.Horizontal;
		}
	}

	public class GridBlock : Block
	{
		public string BackImage { get; set; }

		public UrlKind UrlKind { get; set; }
	}

	public class TabPage : Block
	{
		/// <summary>
		/// 页所属模块的标记（由页面设、页面读）
		/// </summary>
		public string ModuleTag { get; set; }

		/// <summary>
		/// 这一页被选中之后
		/// </summary>
		public event EventHandler Selected;

		internal void RaiseSelected()
		{
			if (Selected != null) Selected(this, EventArgs.Empty);
		}
	}

	public class ProgressBar : Control
	{
		public double Minimum { get; set; }

		public double Maximum { get; set; }

		/// <summary>
		/// A plain stored number; JobProgressBar.Start resets it to 0.
		/// </summary>
		public new double Value { get; set; }
	}

	/// <summary>
	/// 分页控件：Items 中的 TabPage，同时只显示选中的一页
	/// </summary>
	public class PageControl : Block
	{
		/// <summary>
		/// Starts at 0, so the first page counts as selected before any setter runs.
		/// </summary>
		private int selectedTabIndex;

		/// <summary>
		/// 显示页签头
		/// </summary>
		public bool ShowTabHeader { get; set; } = true;

		public void SetSelectedTabIndex(int index)
		{
			SelectedTabIndex = index;
		}

		public int SelectedTabIndex
		{
			get { return selectedTabIndex; }
			set
			{
				// The comparison is made before assignment. Visibility is applied even when the
				// index has not changed, so setting the same index again re-syncs pages that were
				// added since.
				bool changed = selectedTabIndex != value;

				selectedTabIndex = value;

				for (int i = 0; i < Items.Count; i++)
				{
					// With three items and value 1, items 0 and 2 are collapsed; a value out of
					// range such as -1 collapses every item.
					Items[i].Visibility = i == value ? Visibility.Visible : Visibility.Collapsed;
				}

				if (changed == false) return;

				// The control's own Selected is raised before the page's, and neither is raised
				// when the index did not change.
				if (Selected != null) Selected(this, EventArgs.Empty);

				TabPage page = SelectedTab;

				if (page != null) page.RaiseSelected();
			}
		}

		/// <summary>
		/// 选中的页改变之后
		/// </summary>
		public event EventHandler Selected;

		/// <summary>
		/// 选中的页；设为其中的一页即选中它
		/// </summary>
		public TabPage SelectedTab
		{
			// An out-of-range index, or an item that is not a TabPage, gives null.
			get { return selectedTabIndex >= 0 && selectedTabIndex < Items.Count ? Items[selectedTabIndex] as TabPage : null; }
			set
			{
				int index = Items.IndexOf(value);

				// A page that is not in Items, or null, is ignored.
				if (index >= 0) SelectedTabIndex = index;
			}
		}
	}

	/// <summary>
	/// 菜单的项：也是菜单（或上级菜单项）的子元素，视图中的项可按名称找到
	/// </summary>
	public sealed class MenuItemCollection : PanelChildCollection<MenuItem>
	{
		/// <summary>
		/// A new StackPanel is created as the host for the menu's items.
		/// </summary>
		internal MenuItemCollection(ContentControl owner) : this(owner, new StackPanel())
		{
		}

		private MenuItemCollection(ContentControl owner, StackPanel host) : base(host)
		{
			// The host becomes the owner's content, replacing whatever content the owner had
			// before.
			owner.Content = host;
		}
	}

	public class MenuItem : Control
	{
		public MenuItem()
		{
			Items = new MenuItemCollection(this);
		}

		public string Text { get; set; }

		public bool BeginGroup { get; set; }

		public IList<MenuItem> Items { get; private set; }

		public event EventHandler Click;

		/// <summary>
		/// 用户选择这一项：可用时引发 Click
		/// </summary>
		public void DoClick()
		{
			// A disabled item raises nothing; no check is made for whether a handler exists.
			if (IsEnabled && Click != null) Click(this, EventArgs.Empty);
		}
	}

	public class PopupMenu : Control
	{
		public PopupMenu()
		{
			Items = new MenuItemCollection(this);
		}

		public IList<MenuItem> Items { get; private set; }

		public bool IsOpen { get; private set; }

		/// <summary>
		/// 弹出之前（参数是 CancelEventArgs，可取消）
		/// </summary>
		public event EventHandler Opening;

		public event EventHandler Opened;

		public event EventHandler Closed;

		public event EventHandler<MenuItemClickEventArgs> ItemClick;

		/// <summary>
		/// 用户选了菜单中的一项：先引发该项的 Click，再引发 ItemClick，然后关闭
		/// </summary>
		public void DoItemClick(MenuItem item)
		{
			item.DoClick();

			if (ItemClick != null) ItemClick(this, new MenuItemClickEventArgs(item));

			// The menu closes after both events, whether or not the item was enabled.
			Close();
		}

		/// <summary>
		/// 在指定位置弹出；Opening 可取消
		/// </summary>
		public void PopupAt(Point position)
		{
			// Opening is declared as EventHandler but receives this CancelEventArgs, so a handler
			// must cast its argument to cancel.
			System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();

			if (Opening != null) Opening(this, e);

			if (e.Cancel) return;

			// IsOpen is set before Opened, so handlers already see the menu as open.
			IsOpen = true;

			if (Opened != null) Opened(this, EventArgs.Empty);
		}

		public void Close()
		{
			// Close on a menu that is not open does nothing, so Closed is raised once for each
			// opening.
			if (IsOpen == false) return;

			IsOpen = false;

			if (Closed != null) Closed(this, EventArgs.Empty);
		}
	}
}

namespace Galbenia.Windows.Controls.Primitives
{
	/// <summary>
	/// 块（容纳其他控件的面板）的基类
	/// </summary>
	public class BlockBase : PanelBase { }
}
