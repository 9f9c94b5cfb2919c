/*
 * Defines a data grid whose rows are hash objects and whose columns each read and write one field,
 * plus the column types and the event argument classes they raise. DataGrid keeps the row list,
 * the current row index, and sets of checked rows, disabled rows and per-cell background colors;
 * the last three are keyed by row object, so they follow a row when it moves. ColumnCollection
 * mirrors top-level columns into a StackPanel, and columns can nest as bands through
 * Column.Children. A cell edit runs from Column.SetValue, which writes the row and lets Change
 * handlers cancel or replace the value. It then calls DataGrid.RaiseChange, which notifies the
 * grid and its form and recomputes sums. Binding through DataSource rebuilds the rows, pads them
 * to DefaultRowCount, selects the first row and recomputes sums; XWGrid adds configuration flags,
 * caption replacement and sort notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Carpa.Collections;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 单元格的值改了之后
	/// </summary>
	public class CellValueChangedEventArgs : DataGridCellEventArgs
	{
		/// <summary>
		/// Built by DataGrid.RaiseChange after an edit that was not cancelled, so NewValue is the
		/// value finally written, including a replacement set by a Change handler through
		/// ColumnChangeEventArgs.Value.
		/// </summary>
		public CellValueChangedEventArgs(IHashObject rowData, int rowIndex, Column column, object oldValue, object newValue)
			: base(column, rowIndex, rowData)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}

		public object OldValue { get; private set; }

		public object NewValue { get; private set; }
	}

	/// <summary>
	/// 表格要数据上下文：DataContext 是分页器取数用的查询参数，处理者可以改或换掉它
	/// </summary>
	public class QueryDataContextEventArgs : EventArgs
	{
		/// <summary>
		/// DataGrid.RaiseDataLoading creates this with the pager's query parameters and returns
		/// whatever DataContext holds after all QueryDataContext handlers run, so a handler may
		/// swap in a different object.
		/// </summary>
		public QueryDataContextEventArgs(IHashObject dataContext)
		{
			DataContext = dataContext;
		}

		public IHashObject DataContext { get; set; }
	}

	/// <summary>
	/// 分页器取数（取页或查找）之前：QueryParams 是取数用的查询参数
	/// </summary>
	public class DataGridLoadingorFindEventArgs : EventArgs
	{
		/// <summary>
		/// Handed to GridDataLoading handlers after QueryDataContext has run, so QueryParams is the
		/// final context the pager will use; the property is read-only, but the object it points to
		/// can still be changed.
		/// </summary>
		public DataGridLoadingorFindEventArgs(IHashObject queryParams)
		{
			QueryParams = queryParams;
		}

		public IHashObject QueryParams { get; private set; }
	}

	/// <summary>
	/// 单元格值改变：Cancel 为 true 时恢复原值
	/// </summary>
	public class ColumnChangeEventArgs : CancelEventArgs
	{
		/// <summary>
		/// The argument order is value and then oldValue, the reverse of CellValueChangedEventArgs;
		/// Column.SetValue passes the typed value and the row's previous field value.
		/// </summary>
		public ColumnChangeEventArgs(IHashObject rowData, int rowIndex, Column column, object value, object oldValue)
		{
			Column = column;
			RowIndex = rowIndex;
			RowData = rowData;
			OldValue = oldValue;
			Value = value;
		}

		public Column Column { get; private set; }

		public int RowIndex { get; private set; }

		public IHashObject RowData { get; private set; }

		public object OldValue { get; private set; }

		/// <summary>
		/// Settable so that a Change handler can replace what gets written: after the handlers run,
		/// Column.SetValue writes Value into the row whenever it no longer equals the typed value.
		/// </summary>
		public object Value { get; set; }
	}

	/// <summary>
	/// 表格中一行的可取消的事件
	/// </summary>
	public class DataGridRowEventArgsBase : CancelEventArgs
	{
		/// <summary>
		/// Protected, so only the cell-level subclass and its own subclasses can be created; Cancel
		/// from CancelEventArgs is what DataGrid.BeginEdit checks.
		/// </summary>
		protected DataGridRowEventArgsBase(IHashObject rowData, int rowIndex)
		{
			RowIndex = rowIndex;
			RowData = rowData;
		}

		public int RowIndex { get; private set; }

		public IHashObject RowData { get; private set; }
	}

	/// <summary>
	/// 表格中一个单元格的可取消的事件
	/// </summary>
	public class DataGridCellEventArgsBase : DataGridRowEventArgsBase
	{
		protected DataGridCellEventArgsBase(IHashObject rowData, int rowIndex, Column column)
			: base(rowData, rowIndex)
		{
			Column = column;
		}

		public Column Column { get; private set; }
	}

	public class DataGridCellBeginEditEventArgs : DataGridCellEventArgsBase
	{
		/// <summary>
		/// Raised by DataGrid.BeginEdit only after the grid, column and row have passed their
		/// read-only and enabled checks; setting Cancel makes BeginEdit return false.
		/// </summary>
		public DataGridCellBeginEditEventArgs(IHashObject rowData, int rowIndex, Column column)
			: base(rowData, rowIndex, column)
		{ }
	}

	/// <summary>
	/// 表格中一行的事件
	/// </summary>
	public class DataGridRowEventArgs : EventArgs
	{
		public DataGridRowEventArgs(int rowIndex, IHashObject rowData)
		{
			RowIndex = rowIndex;
			RowData = rowData;
		}

		public int RowIndex { get; private set; }

		public IHashObject RowData { get; private set; }
	}

	/// <summary>
	/// 表格中一个单元格的事件
	/// </summary>
	public class DataGridCellEventArgs : DataGridRowEventArgs
	{
		/// <summary>
		/// Takes column, rowIndex, rowData in that order, while the row-level base takes rowIndex,
		/// rowData; subclasses follow this order.
		/// </summary>
		public DataGridCellEventArgs(Column column, int rowIndex, IHashObject rowData)
			: base(rowIndex, rowData)
		{
			Column = column;
		}

		public Column Column { get; private set; }
	}

	/// <summary>
	/// 显示单元格前：可改其颜色
	/// </summary>
	public class DataGridCellRenderingEventArgs : DataGridCellEventArgs
	{
		/// <summary>
		/// BackColor and TextColor start null and are set by CellRendering handlers; RenderRow
		/// creates a fresh instance for each visible column and returns only the row-level
		/// arguments to its caller.
		/// </summary>
		public DataGridCellRenderingEventArgs(Column column, int rowIndex, IHashObject rowData) : base(column, rowIndex, rowData) { }

		public string BackColor { get; set; }

		public string TextColor { get; set; }
	}

	public class DataGridRowRenderingEventArgs : DataGridRowEventArgs
	{
		/// <summary>
		/// RenderRow returns this instance after RowRendering handlers run, so the caller reads the
		/// row's BackColor and TextColor from it.
		/// </summary>
		public DataGridRowRenderingEventArgs(int rowIndex, IHashObject rowData) : base(rowIndex, rowData) { }

		public string BackColor { get; set; }

		public string TextColor { get; set; }
	}

	public class DataGridCellClickEventArgs : DataGridCellEventArgs
	{
		public DataGridCellClickEventArgs(Column column, int rowIndex, IHashObject rowData, bool isLeftClick)
			: base(column, rowIndex, rowData)
		{
			IsLeftClick = isLeftClick;
		}

		public bool IsLeftClick { get; private set; }
	}

	/// <summary>
	/// 行号列显示的行号，缺省是行序号加一
	/// </summary>
	public class DataGridGetRowNoEventArgs : DataGridRowEventArgs
	{
		public DataGridGetRowNoEventArgs(int rowIndex, IHashObject rowData)
			: base(rowIndex, rowData)
		{
			// The default label counts from one: row index 0 gives "1" and index 9 gives "10";
			// GetRowNo handlers may overwrite it.
			RowNo = (rowIndex + 1).ToString();
		}

		public string RowNo { get; set; }
	}

	/// <summary>
	/// 单元格显示的文本，缺省是值的文本
	/// </summary>
	public class ColumnGetDisplayTextEventArgs : DataGridCellEventArgs
	{
		public ColumnGetDisplayTextEventArgs(Column column, int rowIndex, IHashObject rowData, object value)
			: base(column, rowIndex, rowData)
		{
			Value = value;
			// The default text treats null as an empty string, and any other value uses
			// Convert.ToString; for example, a decimal 12.50 becomes "12.50" under the current
			// culture.
			Text = value == null ? string.Empty : Convert.ToString(value);
		}

		public object Value { get; private set; }

		public string Text { get; set; }
	}

	/// <summary>
	/// 表格的右键菜单弹出前
	/// </summary>
	public class XWGridPopopMenuEventArgs : EventArgs
	{
		/// <summary>
		/// The same instance goes first to PopopMenuLoading and then to PopopMenuLoaded, so items
		/// added by one handler are visible to the next.
		/// </summary>
		public XWGridPopopMenuEventArgs(PopupMenu popupMenu, DataGrid targetGrid)
		{
			PopupMenu = popupMenu;
			TargetGrid = targetGrid;
		}

		public PopupMenu PopupMenu { get; private set; }

		public DataGrid TargetGrid { get; private set; }
	}

	/// <summary>
	/// 表格的一列，按 DataField 取行数据中的值
	/// </summary>
	public class Column : Control
	{
		public Column()
		{
			// Both report and design visibility default to true, and every other bool property
			// defaults to false.
			ReportVisible = true;
			DesignVisible = true;
		}

		public string DataField { get; set; }

		public string Caption { get; set; }

		public bool IsReadOnly { get; set; }

		public bool ReportVisible { get; set; }

		public bool DesignVisible { get; set; }

		public bool SaveInitConfig { get; set; }

		public bool SaveInitVisible { get; set; }

		public bool AllowHide { get; set; }

		public string TypeName { get; set; }

		public string ReplaceText { get; set; }

		/// <summary>
		/// 列宽
		/// </summary>
		public new DataGridLength Width { get; set; }

		/// <summary>
		/// 用户设置的标题，没有时是 Caption
		/// </summary>
		public string DisplayCaption
		{
			// An empty DesignCaption counts as unset, as does null: with Caption "Qty" and
			// DesignCaption "", the result is "Qty".
			get { return string.IsNullOrEmpty(DesignCaption) ? Caption : DesignCaption; }
		}

		public string DesignCaption { get; set; }

		public string SummaryText { get; set; }

		/// <summary>
		/// 表尾文字的颜色
		/// </summary>
		public string FooterTextColor { get; set; }

		/// <summary>
		/// 表尾（合计行）显示的文字，同 SummaryText
		/// </summary>
		public string Footer
		{
			// Footer and SummaryText share one stored value, so setting either one changes both.
			get { return SummaryText; }
			set { SummaryText = value; }
		}

		public ColumnSummaryKind SummaryKind { get; set; }

		/// <summary>
		/// 合计行显示的值；没有合计时为 null
		/// </summary>
		public decimal? SummaryValue { get; set; }

		private string columnName;

		/// <summary>
		/// 列的名称；没有设过时是 DataField
		/// </summary>
		public string ColumnName
		{
			// Only null falls back to DataField; an explicitly set empty string is returned as is.
			get { return columnName ?? DataField; }
			set { columnName = value; }
		}

		/// <summary>
		/// 在表格中显示的位置
		/// </summary>
		public int DisplayIndex { get; set; }

		private XWSelector selector;

		/// <summary>
		/// 单元格的选择器（gaml 中以 XWSelectorManager 注册的名称给出）；其 OwningEdit 是单元格的编辑框
		/// </summary>
		public XWSelector Selector
		{
			get { return selector; }
			// The selector is attached when it is assigned. A SelectorColumn passes its Editor,
			// creating the editor at that moment if needed, and an XWSelectorColumn also passes
			// itself; other columns pass null for both.
			set
			{
				selector = value;

				if (value != null) value.Attach(this is SelectorColumn ? ((SelectorColumn)this).Editor : null, this as XWSelectorColumn);
			}
		}

		/// <summary>
		/// 单元格文字的水平对齐
		/// </summary>
		public System.Windows.HorizontalAlignment TextAlign { get; set; }

		/// <summary>
		/// 列标题的水平对齐
		/// </summary>
		public System.Windows.HorizontalAlignment HeaderAlign { get; set; }

		/// <summary>
		/// 打印时这一列的标题
		/// </summary>
		public string ReportCaption { get; set; }

		/// <summary>
		/// 合计的小数位数
		/// </summary>
		public int SummaryDecimalScale { get; set; }

		/// <summary>
		/// 这一列属于哪一类自定义项
		/// </summary>
		public CustomType ColumnCustomType { get; set; }

		/// <summary>
		/// 自定义项的标题取法
		/// </summary>
		public CustomCaptionType ColumnCustomCaptionType { get; set; }

		private Column parent;

		/// <summary>
		/// 所在的列组（多层表头），顶层的列为 null；设置即把这一列移到该列组的 Children 中
		/// </summary>
		public new Column Parent
		{
			get { return parent; }
			// The stored parent field is never set here: adding to the new band's Children runs
			// ColumnChildren.InsertItem, which sets the field, and removing from the old band's
			// Children runs RemoveItem, which clears it.
			set
			{
				// Returning early for the same band avoids removing the column and adding it back
				// to the end of that band's Children.
				if (parent == value) return;

				if (parent != null) parent.Children.Remove(this);

				if (value != null) value.Children.Add(this);
			}
		}

		private ColumnChildren children;

		/// <summary>
		/// 列组（多层表头）下的列
		/// </summary>
		public System.Collections.ObjectModel.Collection<Column> Children
		{
			// Created on first access, so SelfAndDescendants can test the field for null and skip
			// columns that have never had children.
			get { return children ?? (children = new ColumnChildren(this)); }
		}

		/// <summary>
		/// 加一个下层的列（同 Children.Add）
		/// </summary>
		public void AddColumn(Column child)
		{
			Children.Add(child);
		}

		/// <summary>
		/// 这一列与其下各层的列
		/// </summary>
		internal IEnumerable<Column> SelfAndDescendants()
		{
			// Yields in depth-first order with each column before its children: a band A with
			// children B and C, where B has child D, yields A, B, D, C.
			yield return this;

			if (children == null) yield break;

			foreach (Column child in children)
			{
				foreach (Column column in child.SelfAndDescendants()) yield return column;
			}
		}

		internal void SetOwningGrid(DataGrid grid)
		{
			// Walks the whole subtree so that nested columns added under a band also point at the
			// grid that holds the band.
			foreach (Column column in SelfAndDescendants()) column.OwningGrid = grid;
		}

		private sealed class ColumnChildren : System.Collections.ObjectModel.Collection<Column>
		{
			private readonly Column band;

			public ColumnChildren(Column band)
			{
				this.band = band;
			}

			/// <summary>
			/// Adding a column to a band sets its parent and gives it and its descendants the
			/// band's current grid, which may be null if the band is not yet in a grid.
			/// </summary>
			protected override void InsertItem(int index, Column item)
			{
				base.InsertItem(index, item);

				item.parent = band;

				item.SetOwningGrid(band.OwningGrid);
			}

			protected override void RemoveItem(int index)
			{
				// The parent link is cleared before the item leaves the list; OwningGrid is left
				// as it was.
				this[index].parent = null;

				base.RemoveItem(index);
			}
		}

		/// <summary>
		/// 引发 Change，如同用户改了单元格
		/// </summary>
		public void RaiseChange(object sender, ColumnChangeEventArgs e)
		{
			// Calls only Change handlers on this column; the grid-level notifications happen in
			// SetValue through OwningGrid.RaiseChange.
			if (Change != null) Change(sender, e);
		}

		public DataGrid OwningGrid { get; internal set; }

		public event EventHandler<ColumnChangeEventArgs> Change;

		public event EventHandler DoubleClick;

		public event EventHandler<ColumnGetDisplayTextEventArgs> GetDisplayText;

		/// <summary>
		/// 单元格显示的文本：值的文本，可由 GetDisplayText 改变
		/// </summary>
		public string GetCellText(int rowIndex)
		{
			// The column must belong to a grid and rowIndex must name an existing row, because
			// GetRowData returns null for other indexes and the value is then read from that row.
			IHashObject row = OwningGrid.GetRowData(rowIndex);

			ColumnGetDisplayTextEventArgs e = new ColumnGetDisplayTextEventArgs(this, rowIndex, row, row[DataField]);

			if (GetDisplayText != null) GetDisplayText(this, e);

			return e.Text;
		}

		/// <summary>
		/// 用户在 rowIndex 行的这一列输入了 value：先写入行数据，再引发 Change（处理者从行中读到新值，
		/// OldValue 是原来的值）；取消时行中恢复原来的值，处理者改了 e.Value 时写入 e.Value
		/// </summary>
		public void SetValue(int rowIndex, object value)
		{
			// A read-only column ignores the write completely, so neither Change nor any grid
			// event is raised.
			if (IsReadOnly) return;

			IHashObject row = OwningGrid.GetRowData(rowIndex);

			// The arguments capture the old field value before the row is overwritten; this lets a
			// cancellation restore it.
			ColumnChangeEventArgs e = new ColumnChangeEventArgs(row, rowIndex, this, value, row[DataField]);

			// The row holds the new value while Change handlers run, so handlers that read the row
			// see it. Example: old 5, typed 8, and a handler sets e.Value to 10; the row ends with
			// 10 and CellValueChanged reports old 5 and new 10.
			row[DataField] = value;

			RaiseChange(this, e);

			if (e.Cancel)
			{
				// Restores the old value, and the grid's Change, CellValueChanged, form
				// notification and sum recalculation are all skipped.
				row[DataField] = e.OldValue;
			}
			else
			{
				if (Equals(e.Value, value) == false) row[DataField] = e.Value;

				// Runs only when the edit stands, after the row holds its final value, so sums
				// recomputed in RaiseChange include the new value.
				OwningGrid.RaiseChange(e);
			}
		}
	}

	public class TextColumn : Column
	{
		public int MaxLength { get; set; }
	}

	/// <summary>
	/// 数字列可输入的范围
	/// </summary>
	public enum NumberType
	{
		/// <summary>
		/// These values are stored in NumberColumn.NumberType; nothing in this code reads them.
		/// </summary>
		All,
		None,
		GreaterThanOrEqualtoZero,
		Integer,
		Double,
		Redundant,
		Sequence
	}

	public class NumberColumn : Column
	{
		/// <summary>
		/// 数值的总长度（位数）
		/// </summary>
		public int DecimalPrecision { get; set; }

		/// <summary>
		/// 小数位数
		/// </summary>
		public int DecimalScale { get; set; }

		/// <summary>
		/// 整数与小数的总位数
		/// </summary>
		public int DecimalDigits { get; set; }

		public bool DisplayEmptyForZero { get; set; }

		public bool DisplayThousandSeperator { get; set; }

		public object MaxValue { get; set; }

		public object MinValue { get; set; }

		public double DefaultValue { get; set; }

		public NumberType NumberType { get; set; }

		public new event EventHandler<NumberColumnEnterPressEventArgs> EnterPress;

		protected override void OnEnterPress()
		{
			// Raises this class's own EnterPress with fresh arguments; the event hides the base
			// member of the same name.
			if (EnterPress != null) EnterPress(this, new NumberColumnEnterPressEventArgs());
		}
	}

	public class XWNumberColumn : NumberColumn
	{
		public XWNumberColumn()
		{
			// Distribution reports include a new XWNumberColumn unless the flag is cleared.
			IsDistrinbutingContainThisColoum = true;
		}

		public bool AllowSummary { get; set; }

		/// <summary>
		/// 分布报表（AllowDistributing）中含这一列
		/// </summary>
		public bool IsDistrinbutingContainThisColoum { get; set; }

		/// <summary>
		/// 显示为大写时的形式（NumberUtils.GetUpperCase）
		/// </summary>
		public Carpa.Common.NumberUpperCaseKind UpperCaseKind { get; set; }

		public Galbenia.XiWa.Script.Proxy.XWNumberFormat NumberFormat { get; set; }
	}

	/// <summary>
	/// 表格列的宽度
	/// </summary>
	public struct DataGridLength
	{
		public DataGridLength(double value) : this()
		{
			Value = value;
		}

		public double Value { get; private set; }

		/// <summary>
		/// 按内容定宽（Value 为 NaN）
		/// </summary>
		public static DataGridLength Auto
		{
			// Auto and SizeToCells are both NaN, so the two cannot be told apart by Value; any
			// width that is a number converts implicitly through the double operator.
			get { return new DataGridLength(double.NaN); }
		}

		/// <summary>
		/// 按单元格内容定宽（Value 为 NaN）
		/// </summary>
		public static DataGridLength SizeToCells
		{
			get { return new DataGridLength(double.NaN); }
		}

		public static implicit operator DataGridLength(double value)
		{
			return new DataGridLength(value);
		}
	}

	/// <summary>
	/// 按表达式计算的数字列
	/// </summary>
	/// <summary>
	/// 按表达式得到文本的列
	/// </summary>
	public class XWExpressionTextColumn : TextColumn
	{
		public string Expression { get; set; }

		/// <summary>
		/// 表达式中只替换变量，不计算
		/// </summary>
		public bool ReplaceExpressionVariableOnly { get; set; }

		/// <summary>
		/// 保留用户输入的文本，不以表达式的结果覆盖
		/// </summary>
		public bool KeepUserInput { get; set; }
	}

	public class XWExpressionNumberColumn : XWNumberColumn
	{
		public string Expression { get; set; }

		/// <summary>
		/// 表达式中只替换变量，不计算
		/// </summary>
		public bool ReplaceExpressionVariableOnly { get; set; }
	}

	public class DateColumn : Column
	{
		public DateTime? MinValue { get; set; }

		public DateTime? MaxValue { get; set; }
	}

	public class CheckBoxColumn : Column { }

	/// <summary>
	/// 勾选行的列
	/// </summary>
	public class MultiSelectColumn : CheckBoxColumn
	{
		/// <summary>
		/// 列头显示全选的复选框
		/// </summary>
		public bool ShowHeaderCheckBox { get; set; }

		public bool AllowSort { get; set; }

		public event EventHandler<MultiSelectColumnAfterToggleSelectAllEventArgs> AfterToggleSelectAll;

		/// <summary>
		/// 用户点了列头：全部勾选或全部取消
		/// </summary>
		public void ToggleSelectAll()
		{
			// The column checks every row when fewer than all rows are checked, and unchecks all
			// otherwise. For example, 3 of 5 checked leads to all 5 checked; 5 of 5 leads to none;
			// with no rows at all, select becomes false and the loop does nothing.
			bool select = OwningGrid.SelectedItems.Count < OwningGrid.RowCount;

			// Each call goes through SetRowSelected, which removes the row before adding it, so
			// rows already checked are not listed twice.
			for (int i = 0; i < OwningGrid.RowCount; i++) OwningGrid.SetRowSelected(i, select);

			if (AfterToggleSelectAll != null) AfterToggleSelectAll(this, new MultiSelectColumnAfterToggleSelectAllEventArgs());
		}
	}

	public enum DropDownStyle
	{
		/// <summary>
		/// 只能从列表中选
		/// </summary>
		DropDownList,

		/// <summary>
		/// 可以输入
		/// </summary>
		Simplified
	}

	public class DropDownColumn : Column
	{
		public DropDownStyle DropDownStyle { get; set; }

		/// <summary>
		/// 列表的项：IHashObject 时文本、值取 DataTextField、DataValueField
		/// </summary>
		public object DataSource { get; set; }

		public string DataTextField { get; set; }

		public string DataValueField { get; set; }

		/// <summary>
		/// 值为 value 的项的文本，没有时是值的文本
		/// </summary>
		public string GetListItemText(object value)
		{
			// A DataSource that is not enumerable skips the search and falls through to the
			// value's own text.
			IEnumerable items = DataSource as IEnumerable;

			if (items != null)
			{
				foreach (object item in items)
				{
					IHashObject hash = item as IHashObject;

					// Compares as strings, so an item value 1 matches a cell value "1". For a hash
					// object, DataValueField picks the compared field, and with no field name the
					// whole item is used.
					object itemValue = hash != null && string.IsNullOrEmpty(DataValueField) == false ? hash[DataValueField] : item;

					if (Equals(Convert.ToString(itemValue), Convert.ToString(value)))
					{
						// Returns at the first match; without DataTextField a hash item's own
						// string form is returned.
						return hash != null && string.IsNullOrEmpty(DataTextField) == false ? Convert.ToString(hash[DataTextField]) : Convert.ToString(item);
					}
				}
			}

			// A value with no matching item is shown as its own text, and null is shown as an
			// empty string.
			return value == null ? string.Empty : Convert.ToString(value);
		}
	}

	/// <summary>
	/// 基本信息列：值是基本信息的编号，显示其名称
	/// </summary>
	public class XWBaseInfoColumn : Column
	{
		/// <summary>
		/// 展开时不显示的字段（逗号分隔）
		/// </summary>
		public string DisableFields { get; set; }

		/// <summary>
		/// 可展开显示基本信息的其他字段
		/// </summary>
		public bool AllowExpand { get; set; }

		/// <summary>
		/// 展开时显示的字段与标题（逗号分隔）
		/// </summary>
		public string DisplayFields { get; set; }

		public string DisplayCaptions { get; set; }

		/// <summary>
		/// 可以拖动改变列宽
		/// </summary>
		public bool AllowResize { get; set; }
	}

	public class SelectorColumn : Column
	{
		/// <summary>
		/// Starts as an empty object, and the setter replaces null with a new empty object, so the
		/// property is never null.
		/// </summary>
		private IHashObject selectorPageParams = new HashObject();

		/// <summary>
		/// 打开选择器时传给它的参数（与单元格的编辑框共用）
		/// </summary>
		public IHashObject SelectorPageParams
		{
			get { return selectorPageParams; }
			set
			{
				// The editor receives the same object, so parameters added to the column later are
				// also seen by the editor.
				selectorPageParams = value ?? new HashObject();

				// Only an editor that already exists needs updating; one created later picks up
				// the current object in the Editor getter.
				if (editor != null) editor.SelectorPageParams = selectorPageParams;
			}
		}

		/// <summary>
		/// 单元格中可以直接输入文字（同单元格编辑框的 AllowHandInput）
		/// </summary>
		public bool AllowHandInput
		{
			// Reading or writing this property creates the editor if it does not exist yet.
			get { return Editor.AllowHandInput; }
			set { Editor.AllowHandInput = value; }
		}

		public event EventHandler<SelectorInitEventArgs> SelectorInit;

		public event EventHandler<SelectorSelectedEventArgs> SelectorSelected;

		public event EventHandler<SelectorButtonClickEventArgs> ButtonClick;

		public new event EventHandler<SelectorEnterPressEventArgs> EnterPress;

		/// <summary>
		/// 单元格中回车：引发 EnterPress（参数带单元格的编辑框），没有取消时交给列的选择器
		/// </summary>
		protected override void OnEnterPress()
		{
			// Handlers see the cell's editor; the column's Selector runs only if a Selector is set
			// and no handler has set Cancel.
			SelectorEnterPressEventArgs e = new SelectorEnterPressEventArgs(Editor);

			if (EnterPress != null) EnterPress(this, e);

			if (Selector != null && e.Cancel == false) Selector.EnterPress(e);
		}

		private XWSelectorEdit editor;

		/// <summary>
		/// 单元格的编辑框：用户在单元格中输入的文字在它的 Text 中，它与列共用 SelectorPageParams
		/// </summary>
		public XWSelectorEdit Editor
		{
			get
			{
				// Created lazily, copying DataField as it is at that moment; a later change to the
				// column's DataField is not copied to an existing editor.
				if (editor == null) editor = new XWSelectorEdit { DataField = DataField, SelectorPageParams = selectorPageParams };

				return editor;
			}
		}

		/// <summary>
		/// 用户点击单元格的按钮：引发 ButtonClick，再引发 SelectorInit；返回能否打开选择器
		/// </summary>
		public bool BeginSelect()
		{
			// ButtonClick cannot stop the selection, because its arguments are not checked; only
			// Cancel on the SelectorInit arguments makes this return false.
			if (ButtonClick != null) ButtonClick(this, new SelectorButtonClickEventArgs(Editor));

			SelectorInitEventArgs e = new SelectorInitEventArgs(Editor);

			if (SelectorInit != null) SelectorInit(this, e);

			return e.Cancel == false;
		}

		/// <summary>
		/// 选择器在 rowIndex 行选定了 value
		/// </summary>
		public void EndSelect(int rowIndex, object value, Form selectorForm)
		{
			// The row value is written through SetValue, so read-only columns and Change
			// cancellation apply there. SelectorSelected is raised afterwards in every case.
			SetValue(rowIndex, value);

			RaiseSelectorSelected(new SelectorSelectedEventArgs(Editor, selectorForm));
		}

		internal void RaiseSelectorSelected(SelectorSelectedEventArgs e)
		{
			// The column is stamped on the arguments before handlers run, so handlers can tell
			// which column made the selection.
			e.Column = this;

			if (SelectorSelected != null) SelectorSelected(this, e);
		}
	}

	public class XWSelectorColumn : SelectorColumn
	{
		/// <summary>
		/// 单元格编辑框中的文字（如选定的名称）
		/// </summary>
		public string Text
		{
			// Reading Text creates the editor if needed; before any input it holds whatever the
			// new editor starts with.
			get { return Editor.Text; }
		}
	}

	/// <summary>
	/// 表格：行数据是 IHashObject，列按 DataField 取值
	/// </summary>
	public class DataGrid : Control
	{
		/// <summary>
		/// The displayed rows in order. The items of DataSource are copied into this list, so later
		/// changes to the source list do not change the grid until DataSource is set again.
		/// </summary>
		private readonly List<IHashObject> rows = new List<IHashObject>();

		private readonly ColumnCollection columns;

		private IList dataSource;

		/// <summary>
		/// -1 means no current row; the SelectedRowIndex setter keeps the value in range or -1.
		/// </summary>
		private int selectedRowIndex = -1;

		/// <summary>
		/// Check marks for multi-select, held by row object in the order they were checked; this is
		/// separate from the single current row.
		/// </summary>
		private readonly List<IHashObject> selectedRows = new List<IHashObject>();

		public DataGrid()
		{
			// The panel is the grid's content and holds the column controls, which
			// ColumnCollection keeps in the same order as Columns.
			System.Windows.Controls.StackPanel panel = new System.Windows.Controls.StackPanel();

			Content = panel;

			columns = new ColumnCollection(this, panel);

			pager = new DataPager(this);

			// IsInitialized becomes true only when the control's Loaded event fires, not when the
			// constructor finishes.
			Loaded += delegate { IsInitialized = true; };

			PagerShowRefreshButton = Galbenia.Windows.Common.ClientSettings.GridPagerDefaultShowRefreshButton;
		}

		/// <summary>
		/// 表格的按键是 Silverlight 元素的按键事件（KeyEventHandler）
		/// </summary>
		public new event System.Windows.Input.KeyEventHandler KeyDown
		{
			// Handlers attach to the underlying UIElement.KeyDown, which hides the base member of
			// the same name.
			add { ((System.Windows.UIElement)this).KeyDown += value; }
			remove { ((System.Windows.UIElement)this).KeyDown -= value; }
		}

		private readonly DataPager pager;

		/// <summary>
		/// 表格的分页器
		/// </summary>
		public DataPager Pager
		{
			get { return pager; }
		}

		/// <summary>
		/// 表格由分页器取数
		/// </summary>
		public bool HasPager
		{
			// A grid counts as paged once its pager has a data source, which setting
			// PagerDataSource supplies through pager.Load.
			get { return pager.DataSource != null; }
		}

		/// <summary>
		/// 分页器的数据源；设置后显示第一页
		/// </summary>
		public object PagerDataSource
		{
			get { return pager.DataSource; }
			set { pager.Load(value); }
		}

		/// <summary>
		/// 分页器一页显示全部行
		/// </summary>
		public bool PagerShowAll
		{
			get { return pager.ShowAll; }
			set { pager.ShowAll = value; }
		}

		/// <summary>
		/// 分页器每页的行数
		/// </summary>
		public int PageSize
		{
			get { return pager.PageSize; }
			set { pager.PageSize = value; }
		}

		/// <summary>
		/// 分页器上显示刷新按钮
		/// </summary>
		public bool PagerShowRefreshButton { get; set; }

		public ColumnCollection Columns
		{
			get { return columns; }
		}

		/// <summary>
		/// 设置数据源时，其中的每个 IHashObject 成为一行，然后引发 AfterDataBind
		/// </summary>
		public IList DataSource
		{
			get { return dataSource; }
			set
			{
				// BeforeDataBind runs while the old rows are still present, so handlers can read
				// them for the last time.
				if (BeforeDataBind != null) BeforeDataBind(this, EventArgs.Empty);

				dataSource = value;

				rows.Clear();

				selectedRows.Clear();

				if (value != null)
				{
					foreach (object item in value)
					{
						// Items that are not IHashObject become empty rows, so the number of rows
						// always matches the number of source items before padding.
						rows.Add(item as IHashObject ?? new HashObject());
					}
				}

				PadToDefaultRowCount();

				// If the index was already 0 and the new data has rows, the setter sees no change
				// and does not raise SelectionChanged.
				SelectedRowIndex = rows.Count > 0 ? 0 : -1;

				if (AfterDataBind != null) AfterDataBind(this, EventArgs.Empty);

				// Sums are computed after AfterDataBind, so handlers that change rows during
				// binding are included in the sums.
				LoadSummary();

				if (SummaryLoaded != null) SummaryLoaded(this, EventArgs.Empty);
			}
		}

		public IList<IHashObject> DataItems
		{
			// AsReadOnly gives a live view: later row inserts and deletes appear in it, but
			// callers cannot change the list through it.
			get { return rows.AsReadOnly(); }
		}

		public int RowCount
		{
			get { return rows.Count; }
		}

		public int RecordCount
		{
			// Same count as RowCount, so padded empty rows are included.
			get { return rows.Count; }
		}

		public int SelectedRowIndex
		{
			get { return selectedRowIndex; }
			set
			{
				// Indexes out of range become -1. With 5 rows, setting 7 clears the selection, and
				// setting 4 selects the last row.
				int index = value >= 0 && value < rows.Count ? value : -1;

				// Setting the current index again does nothing: OldSelectedRowIndex keeps its
				// value and SelectionChanged is not raised.
				if (index == selectedRowIndex) return;

				OldSelectedRowIndex = selectedRowIndex;

				selectedRowIndex = index;

				if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// 上一次选中的行（选中行改变之前的序号；没有时为 -1）
		/// </summary>
		public int OldSelectedRowIndex { get; private set; } = -1;

		/// <summary>
		/// 清空选中行的数据
		/// </summary>
		public void ClearSelectedRowData()
		{
			// Passing null data makes ModifyRowData clear every key of the row and then render it
			// again.
			if (selectedRowIndex >= 0) ModifyRowData(selectedRowIndex, null, true);
		}

		public IHashObject SelectedRowData
		{
			// Returns the row object itself, so changing it changes the grid's data.
			get { return selectedRowIndex < 0 ? null : rows[selectedRowIndex]; }
		}

		public event EventHandler AfterDataBind;

		public event EventHandler SelectionChanged;

		public event EventHandler RowDoubleClick;

		public event EventHandler<DataGridCellBeginEditEventArgs> CellBeginEdit;

		public event EventHandler<DataGridCellRenderingEventArgs> CellRendering;

		public event EventHandler<DataGridRowRenderingEventArgs> RowRendering;

		public event EventHandler<DataGridCellClickEventArgs> CellClick;

		public event EventHandler<DataGridGetRowNoEventArgs> GetRowNo;

		public event EventHandler<DataGridContextMenuEventArgs> ContextMenu;

		/// <summary>
		/// 右键菜单弹出前，可改其中的项
		/// </summary>
		public event EventHandler<XWGridPopopMenuEventArgs> PopopMenuLoading;

		/// <summary>
		/// 表格的右键菜单
		/// </summary>
		public PopupMenu PopupMenu { get; set; }

		/// <summary>
		/// 设置数据源之前
		/// </summary>
		public event EventHandler BeforeDataBind;

		/// <summary>
		/// 去掉所有列的文字颜色与鼠标形状
		/// </summary>
		public void ClearColumnTextColorAndCursor()
		{
			// Only top-level columns are reset; columns nested under bands keep their settings.
			foreach (Column column in columns) SetColumnTextColorAndCursor(column, null, null);
		}

		/// <summary>
		/// 列的文字颜色与鼠标形状（如可点的列用手形）
		/// </summary>
		public void SetColumnTextColorAndCursor(Column column, string textColor, System.Windows.Input.Cursor cursor)
		{
			// A null column is ignored, so a FindColumn result can be passed straight in.
			if (column == null) return;

			column.TextColor = textColor;

			column.Cursor = cursor;
		}

		/// <summary>
		/// 表格中有单元格的值被用户改了（参数是 ColumnChangeEventArgs）
		/// </summary>
		public event EventHandler Change;

		internal void RaiseChange(ColumnChangeEventArgs e)
		{
			// Change receives the ColumnChangeEventArgs itself, through a plain EventHandler, so
			// handlers must cast to read it.
			if (Change != null) Change(this, e);

			if (CellValueChanged != null) CellValueChanged(this, new CellValueChangedEventArgs(e.RowData, e.RowIndex, e.Column, e.OldValue, e.Value));

			// The grid's form is told about the change after the grid's own handlers run, and only
			// when the grid is on a form.
			Form form = Form;

			if (form != null) form.RaiseChange(this);

			// Sums are recomputed only when the edited column has a summary, and SummaryChanged is
			// raised only in that case.
			if (e.Column != null && e.Column.SummaryKind != ColumnSummaryKind.None)
			{
				LoadSummary();

				if (SummaryChanged != null) SummaryChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// 单元格的值改了之后（在 Change 之后）
		/// </summary>
		public event EventHandler<CellValueChangedEventArgs> CellValueChanged;

		/// <summary>
		/// 合计（SummaryKind 为 Sum 的列的 SummaryValue）算好之后，每次绑定数据时引发
		/// </summary>
		public event EventHandler SummaryLoaded;

		/// <summary>
		/// 用户改了合计列的值，合计重算之后
		/// </summary>
		public event EventHandler SummaryChanged;

		private void LoadSummary()
		{
			// Walks every column, nested ones included. A column with any SummaryKind other than
			// None is given the plain sum of its field over all rows.
			foreach (Column band in columns)
			foreach (Column column in band.SelfAndDescendants())
			{
				if (column.SummaryKind == ColumnSummaryKind.None || string.IsNullOrEmpty(column.DataField)) continue;

				decimal sum = 0;

				foreach (IHashObject row in rows)
				{
					object value;

					decimal number;

					// Rows missing the field, with null values, or with text that does not parse
					// are skipped. NumberStyles.Any with the invariant culture accepts "1,234.5"
					// as 1234.5; a column with no parsable values gets 0, not null.
					if (row.TryGetValue(column.DataField, out value) && value != null && decimal.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out number)) sum += number;
				}

				column.SummaryValue = sum;
			}
		}

		/// <summary>
		/// 至少显示的行数：绑定数据或删行后不足时补空行
		/// </summary>
		public int DefaultRowCount { get; set; }

		/// <summary>
		/// 最多的行数，0 为不限；满了时 AppendRowData 不再加行（AppendForceRowData 仍加）
		/// </summary>
		public int MaxRowCount { get; set; }

		/// <summary>
		/// Adds empty rows only at the end and never removes any; with DefaultRowCount 0 or less,
		/// nothing is added.
		/// </summary>
		private void PadToDefaultRowCount()
		{
			while (rows.Count < DefaultRowCount) rows.Add(CreateRowData());
		}

		/// <summary>
		/// 新的空行
		/// </summary>
		public IHashObject CreateRowData()
		{
			return new HashObject();
		}

		/// <summary>
		/// 在最后加一行（行数已到 MaxRowCount 时不加，返回 -1），返回其序号
		/// </summary>
		public int AppendRowData(object data, bool refresh)
		{
			// A MaxRowCount of 0 or less means there is no limit. With a limit of 10 and 10 rows
			// already present, the call returns -1 and adds nothing.
			if (MaxRowCount > 0 && rows.Count >= MaxRowCount) return -1;

			// The data is cast to IHashObject, so any other type throws InvalidCastException; null
			// passes the cast and is added as a row.
			int index = AppendForceRowData((IHashObject)data);

			if (refresh) Refresh();

			return index;
		}

		/// <summary>
		/// 不论 MaxRowCount，在最后加一行
		/// </summary>
		public int AppendForceRowData(IHashObject data)
		{
			// No limit check and no padding; the current row and check marks stay unchanged.
			rows.Add(data);

			return rows.Count - 1;
		}

		/// <summary>
		/// 在 rowIndex 处插入一行（行数已到 MaxRowCount 时不插入，返回 false）
		/// </summary>
		public bool InsertRowData(int rowIndex, IHashObject data)
		{
			if (MaxRowCount > 0 && rows.Count >= MaxRowCount) return false;

			// The limit is checked before inserting, so a full grid refuses an insert at any
			// position.
			InsertAt(rowIndex, data);

			return true;
		}

		/// <summary>
		/// field 的值（按文字比较）为 value 的第一行的序号，没有时为 -1
		/// </summary>
		public int CMFindSame(string field, object value)
		{
			// Both sides are compared as text, and Convert.ToString turns null into "", so a null
			// value matches cells that are null or empty but not rows where the field is missing.
			string text = Convert.ToString(value);

			for (int i = 0; i < rows.Count; i++)
			{
				object cell;

				if (rows[i].TryGetValue(field, out cell) && Convert.ToString(cell) == text) return i;
			}

			return -1;
		}

		/// <summary>
		/// 在当前行之上插入一个空行并选中它
		/// </summary>
		public void CMAddOneRowUp()
		{
			// With no current row, the insert goes to the top.
			int index = Math.Max(selectedRowIndex, 0);

			InsertAt(index, CreateRowData());

			// Clearing the field first makes the setter see a change even though the index stays
			// the same; SelectionChanged fires for the new row, and OldSelectedRowIndex records
			// -1.
			selectedRowIndex = -1;

			SelectedRowIndex = index;
		}

		/// <summary>
		/// 在当前行之下插入一个空行并选中它
		/// </summary>
		public void CMAddOneRowDown()
		{
			// With no current row, selectedRowIndex + 1 is 0, so the empty row goes to the top.
			int index = selectedRowIndex + 1;

			InsertAt(index, CreateRowData());

			SelectedRowIndex = Math.Min(index, rows.Count - 1);
		}

		/// <summary>
		/// 删除第 rowIndex 行，再补足 DefaultRowCount 行
		/// </summary>
		public void CMDeleteRow(int rowIndex)
		{
			DeleteRow(rowIndex);

			PadToDefaultRowCount();
		}

		/// <summary>
		/// 交换两行（如上移、下移）；当前行跟着行走
		/// </summary>
		public void SwapRowData(int rowIndex1, int rowIndex2)
		{
			// Invalid indexes are ignored silently; swapping a row with itself leaves everything
			// unchanged.
			if (rowIndex1 < 0 || rowIndex2 < 0 || rowIndex1 >= rows.Count || rowIndex2 >= rows.Count) return;

			IHashObject row = rows[rowIndex1];

			rows[rowIndex1] = rows[rowIndex2];

			rows[rowIndex2] = row;

			// The current row follows its data: if row 2 is current and rows 2 and 3 are swapped,
			// row 3 becomes current and SelectionChanged is raised.
			if (selectedRowIndex == rowIndex1) SelectedRowIndex = rowIndex2;
			else if (selectedRowIndex == rowIndex2) SelectedRowIndex = rowIndex1;
		}

		public int GetCurrentRowIndex()
		{
			return selectedRowIndex;
		}

		/// <summary>
		/// 数据源已按需要的顺序排好（刷新时不再排序）
		/// </summary>
		public bool DataSourceOrdered { get; set; }

		/// <summary>
		/// 删除当前行之前；Cancel 则不删
		/// </summary>
		public event EventHandler<CancelEventArgs> SelectedRowDeleting;

		/// <summary>
		/// 删除当前行
		/// </summary>
		public void DeleteSelectedRow()
		{
			// With no current row, nothing is deleted and SelectedRowDeleting is not raised.
			if (selectedRowIndex < 0) return;

			CancelEventArgs e = new CancelEventArgs();

			if (SelectedRowDeleting != null) SelectedRowDeleting(this, e);

			if (e.Cancel == false) DeleteRow(selectedRowIndex);
		}

		/// <summary>
		/// 删除当前行，再补足 DefaultRowCount 行
		/// </summary>
		public void CMDeleteSelectRow()
		{
			DeleteSelectedRow();

			PadToDefaultRowCount();

			// Padding can refill a grid that was emptied, and DeleteRow then leaves the index at
			// -1; this step selects the first row again.
			if (selectedRowIndex < 0 && rows.Count > 0) SelectedRowIndex = 0;
		}

		/// <summary>
		/// 勾选所有行
		/// </summary>
		public void SelectAll()
		{
			selectedRows.Clear();

			// Sets the check marks only; SelectedRowIndex does not change.
			selectedRows.AddRange(rows);
		}

		/// <summary>
		/// 选中 rowIndex 行（scrollIntoView：滚到可见处；没有绘制）
		/// </summary>
		public void SetSelectedRowIndex(int rowIndex, bool scrollIntoView = true)
		{
			// Only SelectedRowIndex is set, so its rules apply: an out-of-range index clears the
			// selection.
			SelectedRowIndex = rowIndex;
		}

		/// <summary>
		/// 表格已载入窗体
		/// </summary>
		public bool IsInitialized { get; private set; }

		/// <summary>
		/// 用户在行上按回车，可取消
		/// </summary>
		public event EventHandler<CancelEventArgs> RowEnterPress;

		/// <summary>
		/// 右键菜单弹出之后
		/// </summary>
		public event EventHandler<XWGridPopopMenuEventArgs> PopopMenuLoaded;

		/// <summary>
		/// 表格设置被恢复为缺省之后依次引发 ConfigResetted、AfterReset
		/// </summary>
		public event EventHandler<EventArgs> ConfigResetted;

		public event EventHandler AfterReset;

		/// <summary>
		/// 用户把表格设置恢复为缺省
		/// </summary>
		public void DoResetConfig()
		{
			// ConfigResetted always runs before AfterReset, and neither can stop the other.
			if (ConfigResetted != null) ConfigResetted(this, EventArgs.Empty);

			if (AfterReset != null) AfterReset(this, EventArgs.Empty);
		}

		public bool AllowFilter { get; set; }

		public bool AllowSort { get; set; }

		public bool AllowReorder { get; set; }

		public bool AllowExpression { get; set; }

		public bool AllowRefreshGrid { get; set; }

		public bool AllowGrouping { get; set; }

		public bool AllowLocate { get; set; }

		public bool CMAllowMerge { get; set; }

		public bool ShowFooter { get; set; }

		public bool AllowHideColumn { get; set; }

		public bool AllowXiWa { get; set; }

		/// <summary>
		/// 行数据中基本信息编号的字段名
		/// </summary>
		public string TypeIdField { get; set; }

		/// <summary>
		/// 只能改已有行，不能加行删行
		/// </summary>
		public bool IsModifyOnly { get; set; }

		/// <summary>
		/// 列配置在服务器上的编号
		/// </summary>
		public int ConfigID { get; set; }

		/// <summary>
		/// 右键菜单中的“刷新”
		/// </summary>
		public event EventHandler RefreshMenuClick;

		public void DoRefreshMenuClick()
		{
			// The grid does not refresh itself here; RefreshMenuClick handlers must reload the
			// data.
			if (RefreshMenuClick != null) RefreshMenuClick(this, EventArgs.Empty);
		}

		public IHashObject FindRowData(int rowIndex)
		{
			// Same result as GetRowData: null for an index out of range.
			return GetRowData(rowIndex);
		}

		/// <summary>
		/// 行按某列排好之后
		/// </summary>
		public event EventHandler AfterProcessSort;

		/// <summary>
		/// 用户按 dataField 列排序：有数据的行按该列的值排（数字按大小，其余按文本），空行留在最后；然后引发 AfterProcessSort
		/// </summary>
		public void DoSort(string dataField, bool descending)
		{
			List<IHashObject> filled = new List<IHashObject>();

			List<IHashObject> empty = new List<IHashObject>();

			// Rows with no values are set apart and appended after the sorted rows, so empty rows
			// stay at the bottom in both directions.
			for (int i = 0; i < rows.Count; i++) (IsEmptyRow(i) ? empty : filled).Add(rows[i]);

			// 稳定排序：值相同的行保持原来的先后
			List<KeyValuePair<int, IHashObject>> keyed = new List<KeyValuePair<int, IHashObject>>();

			for (int i = 0; i < filled.Count; i++) keyed.Add(new KeyValuePair<int, IHashObject>(i, filled[i]));

			// List.Sort is not stable, so the original position decides ties. With values 3, 1, 3
			// in rows A, B, C, ascending order gives B, A, C, and descending gives A, C, B.
			keyed.Sort(delegate(KeyValuePair<int, IHashObject> a, KeyValuePair<int, IHashObject> b)
			{
				int result = CompareCellValues(a.Value[dataField], b.Value[dataField]);

				// Negating the result also flips where empty cells go: null cells in filled rows
				// come first when ascending and last when descending.
				if (descending) result = -result;

				return result != 0 ? result : a.Key.CompareTo(b.Key);
			});

			// The current row is remembered by object and found again after reordering. The field
			// is set directly, so SelectionChanged is not raised and OldSelectedRowIndex stays as
			// it was.
			IHashObject selected = SelectedRowData;

			rows.Clear();

			foreach (KeyValuePair<int, IHashObject> pair in keyed) rows.Add(pair.Value);

			rows.AddRange(empty);

			selectedRowIndex = selected == null ? -1 : rows.IndexOf(selected);

			if (AfterProcessSort != null) AfterProcessSort(this, EventArgs.Empty);

			// Runs after AfterProcessSort, so XWGrid's SortChanged is always the last notification
			// of a sort.
			OnSortChanged(dataField, descending);
		}

		/// <summary>
		/// 行按 dataField 排好之后（AfterProcessSort 之后）
		/// </summary>
		protected virtual void OnSortChanged(string dataField, bool descending) { }

		/// <summary>
		/// 表格向页面要数据上下文（分页器取一页之前，处理者可给出取数用的查询参数）
		/// </summary>
		public delegate void QueryDataContextEventHandler(object sender, QueryDataContextEventArgs e);

		public event QueryDataContextEventHandler QueryDataContext;

		/// <summary>
		/// 分页器取数之前：表格引发 QueryDataContext，再引发 GridDataLoading
		/// </summary>
		internal IHashObject RaiseDataLoading(IHashObject queryParams)
		{
			// QueryDataContext handlers may edit or replace DataContext; GridDataLoading then sees
			// the final object, and that object is returned to the pager.
			QueryDataContextEventArgs context = new QueryDataContextEventArgs(queryParams);

			if (QueryDataContext != null) QueryDataContext(this, context);

			if (GridDataLoading != null) GridDataLoading(this, new DataGridLoadingorFindEventArgs(context.DataContext));

			return context.DataContext;
		}

		/// <summary>
		/// 分页器要把一页数据放进表格之前
		/// </summary>
		public event EventHandler<DataGridLoadingorFindEventArgs> GridDataLoading;

		private static int CompareCellValues(object a, object b)
		{
			// Null and DBNull count as equal to each other and sort before every other value.
			bool aEmpty = a == null || a is DBNull, bEmpty = b == null || b is DBNull;

			if (aEmpty || bEmpty) return aEmpty == bEmpty ? 0 : (aEmpty ? -1 : 1);

			double x, y;

			// Numbers are compared as numbers when both texts parse as double, for example 9
			// before 10, where a text comparison would put "10" first.
			if (double.TryParse(Convert.ToString(a), out x) && double.TryParse(Convert.ToString(b), out y)) return x.CompareTo(y);

			// Dates are checked only after the number test, so two DateTime values whose text does
			// not parse as double are compared as dates.
			if (a is DateTime && b is DateTime) return ((DateTime)a).CompareTo((DateTime)b);

			// Everything else is compared ordinally by character code, so case and culture rules
			// do not apply.
			return string.CompareOrdinal(Convert.ToString(a), Convert.ToString(b));
		}

		/// <summary>
		/// 没有任何值的行
		/// </summary>
		public bool IsEmptyRow(int rowIndex)
		{
			// A row index out of range counts as empty.
			IHashObject row = GetRowData(rowIndex);

			if (row == null) return true;

			foreach (KeyValuePair<string, object> pair in row)
			{
				// A value counts as filled when it is not null, not DBNull, and has a non-empty
				// text: 0 and " " count as filled, while "" does not.
				if (pair.Value != null && pair.Value is DBNull == false && Convert.ToString(pair.Value).Length > 0) return false;
			}

			return true;
		}

		/// <summary>
		/// 当前行之后的第一个空行；没有时在最后加一个
		/// </summary>
		public int GetNextEmptyRow()
		{
			// The search starts after the current row; with no current row it starts at row 0.
			for (int i = selectedRowIndex + 1; i < rows.Count; i++)
			{
				if (IsEmptyRow(i)) return i;
			}

			// When no empty row is found, a row is appended; this returns -1 if MaxRowCount has
			// been reached.
			return AppendRowData(new HashObject());
		}

		/// <summary>
		/// startIndex 之后第一个 dataField 为空的行；没有时在最后加一个
		/// </summary>
		public int GetNextEmptyRow(int startIndex, string dataField)
		{
			for (int i = startIndex + 1; i < rows.Count; i++)
			{
				// Only the one field is tested, and a null field reads as "" through
				// Convert.ToString.
				if (Convert.ToString(rows[i][dataField]).Length == 0) return i;
			}

			return AppendRowData(new HashObject());
		}

		/// <summary>
		/// 改当前行；改的是最后一行时在后面加一个空行，便于继续录入
		/// </summary>
		public void ModifySelRowDataAndAppendRow(IHashObject data)
		{
			if (selectedRowIndex < 0) return;

			ModifyRowDataAndAppendRow(selectedRowIndex, data);
		}

		public void ModifyRowDataAndAppendRow(int rowIndex, IHashObject data)
		{
			ModifyRowData(rowIndex, data);

			// Only edits to the last row append a new row, and the append respects MaxRowCount, so
			// a full grid gets no extra row.
			if (rowIndex == rows.Count - 1) AppendRowData(new HashObject());
		}

		/// <summary>
		/// 在 rowIndex 行之后插入一行（调用者随后以 rowIndex + 1 指这一行），不管 MaxRowCount
		/// </summary>
		public void InsertForceRowData(int rowIndex, IHashObject data)
		{
			// rowIndex -1 inserts at the top; InsertAt clamps larger indexes to the end.
			InsertAt(rowIndex + 1, data);
		}

		private void InsertAt(int rowIndex, IHashObject data)
		{
			// Out-of-range indexes are clamped instead of throwing: with 5 rows, -3 inserts at 0
			// and 99 inserts at 5, that is, at the end.
			rows.Insert(Math.Max(0, Math.Min(rowIndex, rows.Count)), data);
		}

		public void DeleteRow(int rowIndex)
		{
			if (rowIndex < 0 || rowIndex >= rows.Count) return;

			// The row's check mark is removed with it, so SelectedItems never lists a deleted row.
			selectedRows.Remove(rows[rowIndex]);

			rows.RemoveAt(rowIndex);

			// The current index stays the same number, so it now names the next row; only when it
			// falls past the end does it move to the last row, or to -1 once the grid is empty.
			// For example, with 3 rows and row 2 current, deleting row 2 makes row 1 current.
			if (selectedRowIndex >= rows.Count) SelectedRowIndex = rows.Count - 1;
		}

		/// <summary>
		/// 取消所有行的勾选
		/// </summary>
		public void DeselectAll()
		{
			selectedRows.Clear();
		}

		/// <summary>
		/// 要保存的行：不含空行
		/// </summary>
		private readonly HashSet<IHashObject> disabledRows = new HashSet<IHashObject>();

		/// <summary>
		/// enabled 为 false 时这一行不能编辑
		/// </summary>
		public void SetRowEnabled(int rowIndex, bool enabled)
		{
			// Rows are tracked by object in the disabled set that BeginEdit checks, so the setting
			// follows the row through sorts and inserts; an index out of range is ignored.
			IHashObject row = GetRowData(rowIndex);

			if (row == null) return;

			if (enabled) disabledRows.Remove(row);
			else disabledRows.Add(row);
		}

		/// <summary>
		/// endEdit 为 true 时先提交正在编辑的单元格（没有绘制，不会有正在编辑的单元格）；同 SaveData()
		/// </summary>
		public HashObjectList SaveData(bool endEdit)
		{
			// endEdit is not used; the result is the same as SaveData().
			return SaveData();
		}

		public HashObjectList SaveData()
		{
			HashObjectList list = new HashObjectList();

			// Rows are kept in display order, and every row that IsEmptyRow reports as empty,
			// padding included, is left out.
			for (int i = 0; i < rows.Count; i++)
			{
				if (IsEmptyRow(i) == false) list.Add(rows[i]);
			}

			return list;
		}

		public event EventHandler<DataGridCellHintEventArgs> CellHint;

		public event EventHandler<DataGridRowKeyDownEventArgs> RowKeyDown;

		/// <summary>
		/// 当前行上按了键
		/// </summary>
		protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
		{
			// RowKeyDown is raised for every key, but only while a row is current.
			if (RowKeyDown != null && selectedRowIndex >= 0) RowKeyDown(this, new DataGridRowKeyDownEventArgs(e.Key));

			if (e.Key == System.Windows.Input.Key.Enter && RowEnterPress != null && selectedRowIndex >= 0)
			{
				CancelEventArgs args = new CancelEventArgs();

				RowEnterPress(this, args);

				// The key is marked handled only when a RowEnterPress handler sets Cancel;
				// base.OnKeyDown runs in every case.
				e.Handled = args.Cancel;
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// 用户在表格上按右键
		/// </summary>
		public void DoContextMenu()
		{
			if (ContextMenu != null) ContextMenu(this, new DataGridContextMenuEventArgs());

			// The menu is created once and then reused, so items added in earlier PopopMenuLoading
			// calls are still present on later ones.
			if (PopupMenu == null) PopupMenu = new PopupMenu();

			XWGridPopopMenuEventArgs e = new XWGridPopopMenuEventArgs(PopupMenu, this);

			if (PopopMenuLoading != null) PopopMenuLoading(this, e);

			if (PopopMenuLoaded != null) PopopMenuLoaded(this, e);
		}

		/// <summary>
		/// 显示着的单元格提示（处理者调用了 OnSuccess 的）
		/// </summary>
		public DataGridCellHintEventArgs ShownHint { get; private set; }

		/// <summary>
		/// 鼠标停在单元格上
		/// </summary>
		public void DoCellHint()
		{
			DataGridCellHintEventArgs e = new DataGridCellHintEventArgs();

			// ShownHint changes only when a handler calls OnSuccess; otherwise it keeps the hint
			// from an earlier call.
			e.OnSuccess = delegate(object sender, DataGridCellHintEventArgs hint) { ShownHint = hint; };

			if (CellHint != null) CellHint(this, e);
		}

		/// <summary>
		/// 显示一行：引发 RowRendering，再为每个显示的列引发 CellRendering；返回行的颜色设置
		/// </summary>
		public DataGridRowRenderingEventArgs RenderRow(int rowIndex)
		{
			IHashObject row = GetRowData(rowIndex);

			DataGridRowRenderingEventArgs e = new DataGridRowRenderingEventArgs(rowIndex, row);

			if (RowRendering != null) RowRendering(this, e);

			// Only top-level, visible columns get CellRendering; columns nested under bands are
			// not visited here.
			foreach (Column column in columns)
			{
				if (column.IsVisible) OnCellRendering(new DataGridCellRenderingEventArgs(column, rowIndex, row));
			}

			return e;
		}

		/// <summary>
		/// Keyed by the pair of row object and column, so a color stays with its row when the row
		/// is sorted, swapped or moved by inserts.
		/// </summary>
		private readonly Dictionary<KeyValuePair<IHashObject, Column>, string> cellBackColors = new Dictionary<KeyValuePair<IHashObject, Column>, string>();

		/// <summary>
		/// 单元格的背景色（颜色名或 #RRGGBB；空为去掉），随行的数据走
		/// </summary>
		public void SetRowColumnBackColor(int rowIndex, Column column, string color)
		{
			IHashObject row = GetRowData(rowIndex);

			if (row == null || column == null) return;

			KeyValuePair<IHashObject, Column> key = new KeyValuePair<IHashObject, Column>(row, column);

			// A null or empty color removes the entry, so GetRowColumnBackColor returns an empty
			// string for that cell afterwards.
			if (string.IsNullOrEmpty(color)) cellBackColors.Remove(key);
			else cellBackColors[key] = color;
		}

		/// <summary>
		/// SetRowColumnBackColor 设的背景色，没有时为空串
		/// </summary>
		public string GetRowColumnBackColor(int rowIndex, Column column)
		{
			IHashObject row = GetRowData(rowIndex);

			string color;

			// A row index out of range, a null column, or no color set all give an empty string.
			return row != null && column != null && cellBackColors.TryGetValue(new KeyValuePair<IHashObject, Column>(row, column), out color) ? color : string.Empty;
		}

		protected virtual void OnCellRendering(DataGridCellRenderingEventArgs e)
		{
			if (CellRendering != null) CellRendering(this, e);
		}

		public string GetRowNoText(int rowIndex)
		{
			// Handlers get null row data when the index is out of range, but RowNo still defaults
			// to index + 1.
			DataGridGetRowNoEventArgs e = new DataGridGetRowNoEventArgs(rowIndex, GetRowData(rowIndex));

			if (GetRowNo != null) GetRowNo(this, e);

			return e.RowNo;
		}

		/// <summary>
		/// 用户点击单元格
		/// </summary>
		public void DoCellClick(int rowIndex, Column column, bool isLeftClick)
		{
			// The row becomes current before CellClick is raised, so handlers can read
			// SelectedRowData.
			SelectedRowIndex = rowIndex;

			if (CellClick != null) CellClick(this, new DataGridCellClickEventArgs(column, rowIndex, GetRowData(rowIndex), isLeftClick));
		}

		public bool IsReadOnly { get; set; }

		/// <summary>
		/// 空格分隔的字段名：行数据中要一并取出的隐藏字段
		/// </summary>
		public string ExpandFields { get; set; }

		/// <summary>
		/// 当前有焦点的列
		/// </summary>
		public Column FocusedColumn { get; set; }

		/// <summary>
		/// 当前单元格所在的列（同 FocusedColumn）
		/// </summary>
		public Column SelectedColumn
		{
			get { return FocusedColumn; }
		}

		/// <summary>
		/// 焦点移到当前行的 dataField 列
		/// </summary>
		public void FocusSelectedRowColumn(string dataField)
		{
			Column column = FindColumn(dataField);

			// An unknown field name leaves FocusedColumn unchanged.
			if (column != null) FocusedColumn = column;
		}

		/// <summary>
		/// 没有这一列时返回 null
		/// </summary>
		public Column FindColumn(string dataField)
		{
			return FindColumn(dataField, false);
		}

		/// <summary>
		/// 没有这一列时 throwIfNotFound 为 true 则抛出异常，否则返回 null
		/// </summary>
		public Column FindColumn(string dataField, bool throwIfNotFound)
		{
			foreach (Column band in columns)
			{
				foreach (Column column in band.SelfAndDescendants())
				{
					// Matching ignores case and checks nested columns depth-first, band by band;
					// the first match wins, and a null dataField matches the first column whose
					// DataField is null.
					if (string.Equals(column.DataField, dataField, StringComparison.OrdinalIgnoreCase)) return column;
				}
			}

			if (throwIfNotFound) throw new InvalidOperationException(string.Format("表格“{0}”中没有列“{1}”", Name, dataField));

			return null;
		}

		/// <summary>
		/// 多选时这一行是否勾选
		/// </summary>
		public bool GetRowSelected(int rowIndex)
		{
			IHashObject row = GetRowData(rowIndex);

			return row != null && selectedRows.Contains(row);
		}

		public void SetRowSelected(int rowIndex, bool selected)
		{
			IHashObject row = GetRowData(rowIndex);

			if (row == null) return;

			// Removing before adding prevents duplicate entries; checking a row that is already
			// checked moves it to the end of SelectedItems.
			selectedRows.Remove(row);

			if (selected) selectedRows.Add(row);
		}

		/// <summary>
		/// 勾选的行（新的列表，改它不改勾选）
		/// </summary>
		public HashObjectList SelectedItems
		{
			get { return new HashObjectList(selectedRows); }
		}

		/// <summary>
		/// 超出范围时返回 null
		/// </summary>
		public IHashObject GetRowData(int rowIndex)
		{
			return rowIndex >= 0 && rowIndex < rows.Count ? rows[rowIndex] : null;
		}

		/// <summary>
		/// 把 data 中的每个值写入该行
		/// </summary>
		public void ModifyRowData(int rowIndex, object data)
		{
			ModifyRowData(rowIndex, data, true);
		}

		/// <summary>
		/// refresh 为 true 时改后重新显示这一行；data 为 null 时清空该行，data 就是该行时不用再写
		/// </summary>
		public void ModifyRowData(int rowIndex, object data, bool refresh)
		{
			// Unlike GetRowData, an index out of range throws from the list indexer.
			IHashObject row = rows[rowIndex];

			if (data == null)
			{
				row.Clear();
			}
			else if (data != row)
			{
				// The pairs are copied into a list first, so the loop runs over a fixed snapshot
				// while it writes into the row. Keys present in the row but missing from data keep
				// their values.
				foreach (KeyValuePair<string, object> pair in new List<KeyValuePair<string, object>>((IHashObject)data))
				{
					row[pair.Key] = pair.Value;
				}
			}

			// Rendering raises RowRendering and CellRendering for the row again.
			if (refresh) RenderRow(rowIndex);
		}

		public void ModifySelectedRowData(object data)
		{
			if (selectedRowIndex >= 0) ModifyRowData(selectedRowIndex, data);
		}

		/// <summary>
		/// 在最后加一行，返回其序号
		/// </summary>
		public int AppendRowData(object data)
		{
			return AppendRowData(data, false);
		}

		public void Clear()
		{
			rows.Clear();

			selectedRows.Clear();

			// The selection is cleared through the setter, so SelectionChanged is raised if a row
			// was current; DataSource and the sums are left as they were.
			SelectedRowIndex = -1;
		}

		public void Refresh()
		{
			Render();
		}

		/// <summary>
		/// 以 dataSource 的行重新显示
		/// </summary>
		public void Refresh(IList dataSource)
		{
			// Runs the full DataSource binding: BeforeDataBind, rebuilding the rows, padding,
			// selecting the first row, AfterDataBind and the sum recalculation.
			DataSource = dataSource;
		}

		/// <summary>
		/// 用户双击行
		/// </summary>
		public void DoRowDoubleClick(int rowIndex)
		{
			// The row becomes current before RowDoubleClick is raised, so handlers read it from
			// SelectedRowIndex or SelectedRowData.
			SelectedRowIndex = rowIndex;

			if (RowDoubleClick != null) RowDoubleClick(this, EventArgs.Empty);
		}

		/// <summary>
		/// 用户开始编辑单元格；返回能否编辑
		/// </summary>
		public bool BeginEdit(int rowIndex, Column column)
		{
			// The grid, then the column, then the row must all allow editing; if one refuses,
			// CellBeginEdit is not raised at all.
			if (IsEnabled == false || IsReadOnly || column.IsReadOnly || disabledRows.Contains(GetRowData(rowIndex))) return false;

			DataGridCellBeginEditEventArgs e = new DataGridCellBeginEditEventArgs(GetRowData(rowIndex), rowIndex, column);

			RaiseCellBeginEdit(e);

			return e.Cancel == false;
		}

		public void RaiseCellBeginEdit(DataGridCellBeginEditEventArgs e)
		{
			if (CellBeginEdit != null) CellBeginEdit(this, e);
		}
	}

	public sealed class ColumnCollection : System.Collections.ObjectModel.Collection<Column>
	{
		private readonly DataGrid grid;

		/// <summary>
		/// DataField 为 dataField 的列（含列组下的列）；没有时为 null
		/// </summary>
		public Column this[string dataField]
		{
			// The search goes through the grid, so it ignores case and can return a column nested
			// under a band that is not itself in this collection.
			get { return grid.FindColumn(dataField); }
		}

		private readonly System.Windows.Controls.Panel panel;

		internal ColumnCollection(DataGrid grid, System.Windows.Controls.Panel panel)
		{
			this.grid = grid;

			this.panel = panel;
		}

		protected override void InsertItem(int index, Column item)
		{
			base.InsertItem(index, item);

			// The panel's children must hold only these columns, in the same order, because
			// inserts and removals use the collection's index for both.
			panel.Children.Insert(index, item);

			// Gives the grid to the column and to all of its nested columns.
			item.SetOwningGrid(grid);
		}

		protected override void RemoveItem(int index)
		{
			panel.Children.RemoveAt(index);

			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			panel.Children.Clear();

			base.ClearItems();
		}
	}

	/// <summary>
	/// 表格的状态（报表的显示方式）
	/// </summary>
	public enum XWGridState
	{
		/// <summary>
		/// The grid only stores this state; the page that sets it decides what each value means.
		/// </summary>
		Normal, Total, Summary, SummaryView, SortNoCalcView, Master, Detail, Primary, Group, Right, SearchFromResult, XW_BROWSE, XW_QUERY, allread, inited
	}

	/// <summary>
	/// 表格按 DataField 列排好序之后
	/// </summary>
	public class SortChangedEventArgs : EventArgs
	{
		public SortChangedEventArgs(string dataField, bool descending)
		{
			DataField = dataField;
			Descending = descending;
		}

		public string DataField { get; private set; }

		public bool Descending { get; private set; }
	}

	/// <summary>
	/// 可配置的表格，ConfigID 是其列配置在服务器上的编号
	/// </summary>
	public class XWGrid : DataGrid
	{
		private readonly Dictionary<Column, string> originalCaptions = new Dictionary<Column, string>();

		/// <summary>
		/// 去掉列组（有下层列的多层表头列）
		/// </summary>
		public void RemoveBands()
		{
			// Walks backward so that removing a column does not shift the indexes still to be
			// visited; only top-level columns with children are removed.
			for (int i = Columns.Count - 1; i >= 0; i--)
			{
				if (Columns[i].Children.Count > 0) Columns.RemoveAt(i);
			}
		}

		/// <summary>
		/// 把 dataField 列标题中的 oldText 换成 newText
		/// </summary>
		public void AddReplaceBaseInfoCaption(string dataField, string oldText, string newText)
		{
			Column column = FindColumn(dataField);

			if (column == null || column.Caption == null) return;

			// Only the first original caption is kept, so after several replacements
			// ClearReplaceBaseInfoCaption goes back to that first caption. For example, "A1"
			// becomes "B1" after replacing A with B, then "B2" after replacing 1 with 2, and
			// clearing restores "A1".
			if (originalCaptions.ContainsKey(column) == false) originalCaptions[column] = column.Caption;

			// Replace changes every occurrence of oldText in the caption.
			column.Caption = column.Caption.Replace(oldText, newText);
		}

		/// <summary>
		/// 恢复被替换的列标题
		/// </summary>
		public void ClearReplaceBaseInfoCaption()
		{
			foreach (KeyValuePair<Column, string> pair in originalCaptions)
			{
				pair.Key.Caption = pair.Value;
			}

			// Clearing the map means a later replacement records the restored caption as the new
			// original.
			originalCaptions.Clear();
		}

		public bool AllowExport { get; set; }

		public bool AllowDistributingReport { get; set; }

		public bool AllowDistributing { get; set; }

		public bool AllowCollapse { get; set; }

		public bool AllowResetConfig { get; set; }

		public bool AllowFrozen { get; set; }

		public bool AllowBaseInfoFilter { get; set; }

		// 用户可对表格做的设置（没有绘制，只记着）
		public bool AllowAddColumn { get; set; }

		/// <summary>
		/// 用户可以加自定义的列
		/// </summary>
		public bool AllowAddSelfColumn { get; set; }

		public bool AllowModifySelfColumn { get; set; }

		public bool AllowDeleteSelfColumn { get; set; }

		public bool AllowConfig { get; set; }

		public bool AllowCopyCellText { get; set; }

		public bool AllowCustomization { get; set; }

		public bool AllowDisplayNumberFormat { get; set; }

		public bool AllowModifyProcedure { get; set; }

		public bool AllowResize { get; set; }

		public delegate void SortChangedEventHandler(object sender, SortChangedEventArgs e);

		/// <summary>
		/// 用户按某列排好序之后
		/// </summary>
		public event SortChangedEventHandler SortChanged;

		protected override void OnSortChanged(string dataField, bool descending)
		{
			// Raised after DataGrid.DoSort has reordered the rows and raised AfterProcessSort.
			if (SortChanged != null) SortChanged(this, new SortChangedEventArgs(dataField, descending));
		}

		/// <summary>
		/// 去掉用户调整过的列设置（列的显示顺序），回到视图中的列
		/// </summary>
		public void DeleteConfig()
		{
			// Only the stored order is cleared; the Columns collection itself is not changed.
			columnsDisplayOrder.Clear();
		}

		/// <summary>
		/// 按显示的数据排序（不向服务器重新取数）
		/// </summary>
		public bool IsClientSort { get; set; }

		/// <summary>
		/// 表格当前的状态（报表的各种显示方式），由设置它的页面解释
		/// </summary>
		public XWGridState XWGridState { get; set; }

		/// <summary>
		/// 用户调整后的列显示顺序（列的 DataField）；没调整过时为空，按 Columns 的顺序
		/// </summary>
		public IList<string> ColumnsDisplayOrder
		{
			// Returns the live list, so callers that add or remove names change the stored order
			// directly.
			get { return columnsDisplayOrder; }
		}

		private readonly List<string> columnsDisplayOrder = new List<string>();

		/// <summary>
		/// 按当前状态重新显示各行：每行重新引发 RowRendering 与 CellRendering，使颜色、光标等设置生效
		/// </summary>
		public void ApplyGridState()
		{
			// Each row is rendered again in index order, which raises RowRendering and then
			// CellRendering for its visible top-level columns.
			for (int i = 0; i < RowCount; i++) RenderRow(i);
		}

		public event EventHandler<XWGridLayerChangeEventArgs> LayerChange;

		/// <summary>
		/// 用户进入上一级或下一级
		/// </summary>
		public void DoLayerChange()
		{
			if (LayerChange != null) LayerChange(this, new XWGridLayerChangeEventArgs());
		}

		/// <summary>
		/// 进入当前行的下一级：引发 LayerChange，由处理者按当前行重新取数
		/// </summary>
		public void NextLayer()
		{
			// Does nothing beyond raising LayerChange; the handlers must load the data for the
			// next level.
			DoLayerChange();
		}
	}
}
