using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Carpa.Collections;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 单元格值改变：Cancel 为 true 时恢复原值
	/// </summary>
	public class ColumnChangeEventArgs : CancelEventArgs
	{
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

		public object Value { get; set; }
	}

	public class DataGridCellBeginEditEventArgs : CancelEventArgs
	{
		public DataGridCellBeginEditEventArgs(IHashObject rowData, int rowIndex, Column column)
		{
			Column = column;
			RowIndex = rowIndex;
			RowData = rowData;
		}

		public Column Column { get; private set; }

		public int RowIndex { get; private set; }

		public IHashObject RowData { get; private set; }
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
		public DataGridCellRenderingEventArgs(Column column, int rowIndex, IHashObject rowData) : base(column, rowIndex, rowData) { }

		public string BackColor { get; set; }

		public string TextColor { get; set; }
	}

	public class DataGridRowRenderingEventArgs : DataGridRowEventArgs
	{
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
			ReportVisible = true;
			DesignVisible = true;
		}

		public string DataField { get; set; }

		public string Caption { get; set; }

		public bool IsReadOnly { get; set; }

		public string ReportField { get; set; }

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
			get { return string.IsNullOrEmpty(DesignCaption) ? Caption : DesignCaption; }
		}

		public string DesignCaption { get; set; }

		public string SummaryText { get; set; }

		public ColumnSummaryKind SummaryKind { get; set; }

		/// <summary>
		/// 合计行显示的值
		/// </summary>
		public object SummaryValue { get; set; }

		/// <summary>
		/// 列的字段名
		/// </summary>
		public string ColumnName
		{
			get { return DataField; }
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
			set
			{
				selector = value;

				if (value != null) value.Attach(new SelectorEdit(), this);
			}
		}

		/// <summary>
		/// 所在的列组（多层表头），顶层的列为 null
		/// </summary>
		public new Column Parent { get; internal set; }

		/// <summary>
		/// 引发 Change，如同用户改了单元格
		/// </summary>
		public void RaiseChange(object sender, ColumnChangeEventArgs e)
		{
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
			IHashObject row = OwningGrid.GetRowData(rowIndex);

			ColumnGetDisplayTextEventArgs e = new ColumnGetDisplayTextEventArgs(this, rowIndex, row, row[DataField]);

			if (GetDisplayText != null) GetDisplayText(this, e);

			return e.Text;
		}

		/// <summary>
		/// 用户在 rowIndex 行的这一列输入了 value：引发 Change，没有取消时写入行数据
		/// </summary>
		public void SetValue(int rowIndex, object value)
		{
			if (IsReadOnly) return;

			IHashObject row = OwningGrid.GetRowData(rowIndex);

			ColumnChangeEventArgs e = new ColumnChangeEventArgs(row, rowIndex, this, value, row[DataField]);

			RaiseChange(this, e);

			if (e.Cancel == false)
			{
				row[DataField] = e.Value;

				OwningGrid.RaiseChange(e);
			}
		}
	}

	public class TextColumn : Column { }

	/// <summary>
	/// 数字列可输入的范围
	/// </summary>
	public enum NumberType
	{
		Any,
		GreaterThanOrEqualtoZero,
		GreaterThanZero
	}

	public class NumberColumn : Column
	{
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
			if (EnterPress != null) EnterPress(this, new NumberColumnEnterPressEventArgs());
		}
	}

	public class XWNumberColumn : NumberColumn
	{
		public bool AllowSummary { get; set; }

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

		public static implicit operator DataGridLength(double value)
		{
			return new DataGridLength(value);
		}
	}

	/// <summary>
	/// 按表达式计算的数字列
	/// </summary>
	public class XWExpressionNumberColumn : XWNumberColumn
	{
		public string Expression { get; set; }
	}

	public class DateColumn : Column { }

	public class CheckBoxColumn : Column { }

	/// <summary>
	/// 勾选行的列
	/// </summary>
	public class MultiSelectColumn : CheckBoxColumn
	{
		public event EventHandler<MultiSelectColumnAfterToggleSelectAllEventArgs> AfterToggleSelectAll;

		/// <summary>
		/// 用户点了列头：全部勾选或全部取消
		/// </summary>
		public void ToggleSelectAll()
		{
			bool select = OwningGrid.SelectedItems.Count < OwningGrid.RowCount;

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
			IEnumerable items = DataSource as IEnumerable;

			if (items != null)
			{
				foreach (object item in items)
				{
					IHashObject hash = item as IHashObject;

					object itemValue = hash != null && string.IsNullOrEmpty(DataValueField) == false ? hash[DataValueField] : item;

					if (Equals(Convert.ToString(itemValue), Convert.ToString(value)))
					{
						return hash != null && string.IsNullOrEmpty(DataTextField) == false ? Convert.ToString(hash[DataTextField]) : Convert.ToString(item);
					}
				}
			}

			return value == null ? string.Empty : Convert.ToString(value);
		}
	}

	/// <summary>
	/// 基本信息列：值是基本信息的编号，显示其名称
	/// </summary>
	public class XWBaseInfoColumn : Column
	{
		/// <summary>
		/// 可展开显示基本信息的其他字段
		/// </summary>
		public bool AllowExpand { get; set; }

		/// <summary>
		/// 展开时显示的字段与标题（逗号分隔）
		/// </summary>
		public string DisplayFields { get; set; }

		public string DisplayCaptions { get; set; }
	}

	public class SelectorColumn : Column
	{
		private readonly IHashObject selectorPageParams = new HashObject();

		public IHashObject SelectorPageParams
		{
			get { return selectorPageParams; }
		}

		public event EventHandler<SelectorInitEventArgs> SelectorInit;

		public event EventHandler<SelectorSelectedEventArgs> SelectorSelected;

		public event EventHandler<SelectorButtonClickEventArgs> ButtonClick;

		/// <summary>
		/// 用户点击单元格的按钮：引发 ButtonClick，再引发 SelectorInit；返回能否打开选择器
		/// </summary>
		public bool BeginSelect()
		{
			if (ButtonClick != null) ButtonClick(this, new SelectorButtonClickEventArgs(this));

			SelectorInitEventArgs e = new SelectorInitEventArgs(this);

			if (SelectorInit != null) SelectorInit(this, e);

			return e.Cancel == false;
		}

		/// <summary>
		/// 选择器在 rowIndex 行选定了 value
		/// </summary>
		public void EndSelect(int rowIndex, object value, Form selectorForm)
		{
			SetValue(rowIndex, value);

			if (SelectorSelected != null) SelectorSelected(this, new SelectorSelectedEventArgs(this, selectorForm));
		}
	}

	public class XWSelectorColumn : SelectorColumn { }

	/// <summary>
	/// 表格：行数据是 IHashObject，列按 DataField 取值
	/// </summary>
	public class DataGrid : Control
	{
		private readonly List<IHashObject> rows = new List<IHashObject>();

		private readonly ColumnCollection columns;

		private IList dataSource;

		private int selectedRowIndex = -1;

		private readonly List<IHashObject> selectedRows = new List<IHashObject>();

		public DataGrid()
		{
			System.Windows.Controls.StackPanel panel = new System.Windows.Controls.StackPanel();

			Content = panel;

			columns = new ColumnCollection(this, panel);
		}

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
				if (BeforeDataBind != null) BeforeDataBind(this, EventArgs.Empty);

				dataSource = value;

				rows.Clear();

				selectedRows.Clear();

				if (value != null)
				{
					foreach (object item in value)
					{
						rows.Add(item as IHashObject ?? new HashObject());
					}
				}

				SelectedRowIndex = rows.Count > 0 ? 0 : -1;

				if (AfterDataBind != null) AfterDataBind(this, EventArgs.Empty);
			}
		}

		public IList<IHashObject> DataItems
		{
			get { return rows.AsReadOnly(); }
		}

		public int RowCount
		{
			get { return rows.Count; }
		}

		public int RecordCount
		{
			get { return rows.Count; }
		}

		public int SelectedRowIndex
		{
			get { return selectedRowIndex; }
			set
			{
				int index = value >= 0 && value < rows.Count ? value : -1;

				if (index == selectedRowIndex) return;

				selectedRowIndex = index;

				if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
			}
		}

		public IHashObject SelectedRowData
		{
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
		/// 列的文字颜色与鼠标形状（如可点的列用手形）
		/// </summary>
		public void SetColumnTextColorAndCursor(Column column, string textColor, System.Windows.Input.Cursor cursor)
		{
			if (column == null) return;

			column.TextColor = textColor;

			column.Cursor = cursor;
		}

		/// <summary>
		/// 表格中有单元格的值被用户改了
		/// </summary>
		public event EventHandler<ColumnChangeEventArgs> Change;

		internal void RaiseChange(ColumnChangeEventArgs e)
		{
			if (Change != null) Change(this, e);
		}

		/// <summary>
		/// 右键菜单中的“刷新”
		/// </summary>
		public event EventHandler RefreshMenuClick;

		public void DoRefreshMenuClick()
		{
			if (RefreshMenuClick != null) RefreshMenuClick(this, EventArgs.Empty);
		}

		public IHashObject FindRowData(int rowIndex)
		{
			return GetRowData(rowIndex);
		}

		/// <summary>
		/// 没有任何值的行
		/// </summary>
		public bool IsEmptyRow(int rowIndex)
		{
			IHashObject row = GetRowData(rowIndex);

			if (row == null) return true;

			foreach (KeyValuePair<string, object> pair in row)
			{
				if (pair.Value != null && pair.Value is DBNull == false && Convert.ToString(pair.Value).Length > 0) return false;
			}

			return true;
		}

		/// <summary>
		/// 当前行之后的第一个空行；没有时在最后加一个
		/// </summary>
		public int GetNextEmptyRow()
		{
			for (int i = selectedRowIndex + 1; i < rows.Count; i++)
			{
				if (IsEmptyRow(i)) return i;
			}

			return AppendRowData(new HashObject());
		}

		/// <summary>
		/// startIndex 之后第一个 dataField 为空的行；没有时在最后加一个
		/// </summary>
		public int GetNextEmptyRow(int startIndex, string dataField)
		{
			for (int i = startIndex + 1; i < rows.Count; i++)
			{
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

			if (rowIndex == rows.Count - 1) AppendRowData(new HashObject());
		}

		/// <summary>
		/// 在 rowIndex 处插入一行
		/// </summary>
		public void InsertForceRowData(int rowIndex, IHashObject data)
		{
			rows.Insert(Math.Max(0, Math.Min(rowIndex, rows.Count)), data);
		}

		public void DeleteRow(int rowIndex)
		{
			if (rowIndex < 0 || rowIndex >= rows.Count) return;

			selectedRows.Remove(rows[rowIndex]);

			rows.RemoveAt(rowIndex);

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
		public IHashObjectList SaveData()
		{
			HashObjectList list = new HashObjectList();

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
			if (RowKeyDown != null && selectedRowIndex >= 0) RowKeyDown(this, new DataGridRowKeyDownEventArgs(e.Key));

			base.OnKeyDown(e);
		}

		/// <summary>
		/// 用户在表格上按右键
		/// </summary>
		public void DoContextMenu()
		{
			if (ContextMenu != null) ContextMenu(this, new DataGridContextMenuEventArgs());

			if (PopupMenu == null) PopupMenu = new PopupMenu();

			if (PopopMenuLoading != null) PopopMenuLoading(this, new XWGridPopopMenuEventArgs(PopupMenu, this));
		}

		/// <summary>
		/// 鼠标停在单元格上
		/// </summary>
		public void DoCellHint()
		{
			if (CellHint != null) CellHint(this, new DataGridCellHintEventArgs());
		}

		/// <summary>
		/// 显示一行：引发 RowRendering，再为每个显示的列引发 CellRendering；返回行的颜色设置
		/// </summary>
		public DataGridRowRenderingEventArgs RenderRow(int rowIndex)
		{
			IHashObject row = GetRowData(rowIndex);

			DataGridRowRenderingEventArgs e = new DataGridRowRenderingEventArgs(rowIndex, row);

			if (RowRendering != null) RowRendering(this, e);

			foreach (Column column in columns)
			{
				if (column.IsVisible && CellRendering != null) CellRendering(this, new DataGridCellRenderingEventArgs(column, rowIndex, row));
			}

			return e;
		}

		public string GetRowNoText(int rowIndex)
		{
			DataGridGetRowNoEventArgs e = new DataGridGetRowNoEventArgs(rowIndex, GetRowData(rowIndex));

			if (GetRowNo != null) GetRowNo(this, e);

			return e.RowNo;
		}

		/// <summary>
		/// 用户点击单元格
		/// </summary>
		public void DoCellClick(int rowIndex, Column column, bool isLeftClick)
		{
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
		/// 焦点移到当前行的 dataField 列
		/// </summary>
		public void FocusSelectedRowColumn(string dataField)
		{
			Column column = FindColumn(dataField);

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
			foreach (Column column in columns)
			{
				if (string.Equals(column.DataField, dataField, StringComparison.OrdinalIgnoreCase)) return column;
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

			selectedRows.Remove(row);

			if (selected) selectedRows.Add(row);
		}

		/// <summary>
		/// 勾选的行
		/// </summary>
		public IList<IHashObject> SelectedItems
		{
			get { return selectedRows.AsReadOnly(); }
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
		public void ModifyRowData(int rowIndex, IHashObject data)
		{
			ModifyRowData(rowIndex, data, true);
		}

		/// <summary>
		/// refresh 为 true 时改后重新显示这一行
		/// </summary>
		public void ModifyRowData(int rowIndex, IHashObject data, bool refresh)
		{
			IHashObject row = rows[rowIndex];

			foreach (KeyValuePair<string, object> pair in data)
			{
				row[pair.Key] = pair.Value;
			}

			if (refresh) RenderRow(rowIndex);
		}

		public void ModifySelectedRowData(IHashObject data)
		{
			if (selectedRowIndex >= 0) ModifyRowData(selectedRowIndex, data);
		}

		/// <summary>
		/// 在最后加一行，返回其序号
		/// </summary>
		public int AppendRowData(IHashObject data)
		{
			rows.Add(data);

			return rows.Count - 1;
		}

		public void Clear()
		{
			rows.Clear();

			selectedRows.Clear();

			SelectedRowIndex = -1;
		}

		public void Refresh()
		{
			Render();
		}

		/// <summary>
		/// 用户双击行
		/// </summary>
		public void DoRowDoubleClick(int rowIndex)
		{
			SelectedRowIndex = rowIndex;

			if (RowDoubleClick != null) RowDoubleClick(this, EventArgs.Empty);
		}

		/// <summary>
		/// 用户开始编辑单元格；返回能否编辑
		/// </summary>
		public bool BeginEdit(int rowIndex, Column column)
		{
			if (IsEnabled == false || IsReadOnly || column.IsReadOnly) return false;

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

		private readonly System.Windows.Controls.Panel panel;

		internal ColumnCollection(DataGrid grid, System.Windows.Controls.Panel panel)
		{
			this.grid = grid;

			this.panel = panel;
		}

		protected override void InsertItem(int index, Column item)
		{
			base.InsertItem(index, item);

			panel.Children.Insert(index, item);

			item.OwningGrid = grid;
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
	/// 可配置的表格，ConfigID 是其列配置在服务器上的名称
	/// </summary>
	public class XWGrid : DataGrid
	{
		private readonly Dictionary<Column, string> originalCaptions = new Dictionary<Column, string>();

		/// <summary>
		/// 把 dataField 列标题中的 oldText 换成 newText
		/// </summary>
		public void AddReplaceBaseInfoCaption(string dataField, string oldText, string newText)
		{
			Column column = FindColumn(dataField);

			if (column == null || column.Caption == null) return;

			if (originalCaptions.ContainsKey(column) == false) originalCaptions[column] = column.Caption;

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

			originalCaptions.Clear();
		}

		public string ConfigID { get; set; }

		public bool AllowExport { get; set; }

		public bool AllowDistributingReport { get; set; }

		public event EventHandler<XWGridLayerChangeEventArgs> LayerChange;

		/// <summary>
		/// 用户进入上一级或下一级
		/// </summary>
		public void DoLayerChange()
		{
			if (LayerChange != null) LayerChange(this, new XWGridLayerChangeEventArgs());
		}
	}
}
