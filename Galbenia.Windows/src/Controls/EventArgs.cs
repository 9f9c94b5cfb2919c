/*
 * Event argument types raised by grids, trees, menus, lists, reports and number columns, plus the
 * enum for column summaries. Most wrap a single value fixed by the constructor and readable only.
 * A few expose settable members (Text, Handled, the hint's brushes and callback) that a handler
 * fills in.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Carpa.Collections;
using Galbenia.Windows.Common;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 表格的右键菜单将弹出
	/// </summary>
	public class DataGridContextMenuEventArgs : EventArgs { }

	/// <summary>
	/// 单元格将显示提示
	/// </summary>
	/// <summary>
	/// 单元格的提示：处理者（可异步地）填好文字与外观后调用 OnSuccess，提示才显示
	/// </summary>
	public class DataGridCellHintEventArgs : EventArgs
	{
		/// <summary>
		/// The four brushes and Text start as null. Nothing here supplies defaults, so anything
		/// left unset stays null.
		/// </summary>
		public System.Windows.Media.Brush TitleBrush { get; set; }

		public System.Windows.Media.Brush BackBrush { get; set; }

		public System.Windows.Media.Brush TextBrush { get; set; }

		public System.Windows.Media.Brush BorderBrush { get; set; }

		public string Text { get; set; }

		/// <summary>
		/// 显示几秒后自动消失
		/// </summary>
		public int HideTimeout { get; set; }

		/// <summary>
		/// This is a delegate-valued property, not an event. It holds one callback, and each
		/// assignment replaces the last. It is null until assigned.
		/// </summary>
		public EventHandler<DataGridCellHintEventArgs> OnSuccess { get; set; }
	}

	public class DataGridRowKeyDownEventArgs : EventArgs
	{
		public DataGridRowKeyDownEventArgs(Key key)
		{
			Key = key;
		}

		/// <summary>
		/// The key is fixed at construction. A handler cannot change it or mark it handled, unlike
		/// the tree-node key args.
		/// </summary>
		public Key Key { get; private set; }
	}

	public class MultiSelectColumnAfterToggleSelectAllEventArgs : EventArgs { }

	/// <summary>
	/// 选中的节点将改变；Cancel 为 true 时不变
	/// </summary>
	public class SelectionBeforeChangeEventArgs : CancelEventArgs { }

	public class TreeNodeKeyDownEventArgs : EventArgs
	{
		public TreeNodeKeyDownEventArgs(Key key)
		{
			Key = key;
		}

		public Key Key { get; private set; }

		/// <summary>
		/// This lets a handler mark the key as handled. It starts as false.
		/// </summary>
		public bool Handled { get; set; }
	}

	public class TreeNodeToggleExpandedEventArgs : EventArgs
	{
		public TreeNodeToggleExpandedEventArgs(TreeNode node)
		{
			Node = node;
		}

		public TreeNode Node { get; private set; }
	}

	public class NumberColumnEnterPressEventArgs : EnterPressEventArgs { }

	public class MenuItemClickEventArgs : EventArgs
	{
		public MenuItemClickEventArgs(MenuItem menuItem)
		{
			MenuItem = menuItem;
		}

		public MenuItem MenuItem { get; private set; }
	}

	/// <summary>
	/// 列表的一项将显示：可改其文本
	/// </summary>
	public class ListItemRenderingEventArgs : EventArgs
	{
		public ListItemRenderingEventArgs(string text)
		{
			Text = text;
		}

		/// <summary>
		/// This is settable so a handler can replace the text the constructor received. Whatever it
		/// holds after the handlers run is the new value.
		/// </summary>
		public string Text { get; set; }
	}

	public class XWGridLayerChangeEventArgs : EventArgs { }

	/// <summary>
	/// 打印前取报表表头的字段
	/// </summary>
	public class ReportGetMasterDataEventArgs : EventArgs
	{
		public ReportGetMasterDataEventArgs(MasterFieldDataCollection masterFields)
		{
			MasterFields = masterFields;
		}

		public MasterFieldDataCollection MasterFields { get; private set; }

		/// <summary>
		/// This empties the same collection instance in place rather than replacing it, so every
		/// holder of that MasterFieldDataCollection sees it emptied. A null collection passed to
		/// the constructor makes this call throw NullReferenceException.
		/// </summary>
		public void ClearMasterFields()
		{
			MasterFields.Clear();
		}
	}

	public class DynamicEventArgs : EventArgs
	{
		public DynamicEventArgs(int pageId)
		{
			PageId = pageId;
		}

		/// <summary>
		/// 点了的动态页项的页号
		/// </summary>
		public int PageId { get; private set; }
	}

	public class ObjectEventArgs : EventArgs
	{
		public ObjectEventArgs(object value)
		{
			Value = value;
		}

		public object Value { get; private set; }
	}

	public class ColumnValueEventArgs : EventArgs
	{
		public ColumnValueEventArgs(IHashObject dataValues)
		{
			DataValues = dataValues;
		}

		public IHashObject DataValues { get; private set; }
	}

	/// <summary>
	/// 列的合计：None 以外都在合计行求和（SummaryByDatabase：是否合计由数据库中的配置定）
	/// </summary>
	public enum ColumnSummaryKind { None, Sum, Total, Summary, SummaryByDatabase }
}
