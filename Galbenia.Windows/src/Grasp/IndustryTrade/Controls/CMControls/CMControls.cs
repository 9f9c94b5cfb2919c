/*
 * These are product-specific subclasses of the framework controls, exposed to gaml by
 * CMControlTagLibrary, which is built from this assembly and namespace. Most of them only add
 * stored settings on top of their base control, such as query-condition ParamsId/ParamName pairs,
 * print flags and image addresses. A few add behaviour. CMDBImage blocks add and delete outside
 * modify state. CMHtmlViewer puts an iframe into the host HTML page when it loads. CMDateEdit
 * turns dates into text. CMXWGrid carries the bill column configuration together with row and
 * summary helpers. CMGridOperationTools maps tool names onto events.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

namespace Grasp.IndustryTrade.Controls.CMControls
{
	/// <summary>
	/// 产品自己的控件：gaml 中以类名为标签
	/// </summary>
	public class CMControlTagLibrary : TagLibrary
	{
		public CMControlTagLibrary()
			: base(typeof(CMControlTagLibrary).Assembly, typeof(CMControlTagLibrary).Namespace)
		{ }
	}

	/// <summary>
	/// 工具栏按钮；MainBtnEnable 是按钮主体（不含下拉部分）能否点击
	/// </summary>
	public class CMToolButton : Button
	{
		public CMToolButton()
		{
			// By default the main part of the button can be clicked.
			MainBtnEnable = true;
		}

		public bool MainBtnEnable { get; set; }
	}

	public class CMToolPrintButton : CMToolButton { }

	public class CMToolMenuButton : CMToolButton { }

	public class CMTitleLable : Label { }

	public class CMImageButton : ImageButton
	{
		/// <summary>
		/// The object is created once and cannot be replaced; callers fill in the instance this
		/// property returns.
		/// </summary>
		private readonly IHashObject pageParams = new HashObject();

		public IHashObject PageParams
		{
			get { return pageParams; }
		}
	}

	public class CMCheckBox : CheckBox
	{
		public CMCheckBox()
		{
			// By default the checkbox is printed.
			CanPrint = true;
		}

		/// <summary>
		/// 打印单据时打印这个复选框
		/// </summary>
		public bool CanPrint { get; set; }

		/// <summary>
		/// 查询条件的编号与参数名（查询条件框按它们保存所填的值）
		/// </summary>
		public int ParamsId { get; set; }

		public string ParamName { get; set; }
	}

	public class CMXWNumberColumn : XWNumberColumn
	{
		/// <summary>
		/// 列不显示时，依它计算的表达式列也不显示
		/// </summary>
		public bool HideExpressColumnByIsVisible { get; set; }
	}

	public class CMXWExpressionNumberColumn : XWExpressionNumberColumn { }

	public class CMXWExpressionTextColumn : XWExpressionTextColumn { }

	/// <summary>
	/// 单据自由项中的日期列
	/// </summary>
	public class CMFreeDomDateColumn : DateColumn { }

	public class CMTextEdit : TextEdit
	{
		/// <summary>
		/// 查询条件的编号与参数名（查询条件框按它们保存所填的值）
		/// </summary>
		public int ParamsId { get; set; }

		public string ParamName { get; set; }
	}

	public class CMDropDownEdit : DropDownEdit
	{
		/// <summary>
		/// 查询条件的编号与参数名（查询条件框按它们保存所填的值）
		/// </summary>
		public int ParamsId { get; set; }

		public string ParamName { get; set; }
	}

	public class CMNumberEdit : NumberEdit
	{
		/// <summary>
		/// 查询条件的编号与参数名（查询条件框按它们保存所填的值）
		/// </summary>
		public int ParamsId { get; set; }

		public string ParamName { get; set; }
	}

	/// <summary>
	/// 显示数据库中保存的图片
	/// </summary>
	/// <summary>
	/// 存在数据库中的图片（如存货图片）：双击和右键菜单（预览、添加、另存、删除）交给页面处理；
	/// 不在修改状态时添加与删除不起作用
	/// </summary>
	public class CMDBImage : Image
	{
		/// <summary>
		/// 图片的地址（同 Url）
		/// </summary>
		public new string Image
		{
			// The new property hides the inherited member of that name. Reads and writes go
			// straight to Url, so the two can never differ.
			get { return Url; }
			set { Url = value; }
		}

		/// <summary>
		/// 图片的名称（如“图片1”），用于提示
		/// </summary>
		public string VersionTag { get; set; }

		/// <summary>
		/// The control starts in modify state, so add and delete work until the page calls
		/// SetModifyState(false).
		/// </summary>
		public bool IsModifyState { get; private set; } = true;

		public void SetModifyState(bool isModifyState)
		{
			IsModifyState = isModifyState;
		}

		public event EventHandler DoubleClick;

		public event EventHandler PreviewClick;

		public event EventHandler AddClick;

		public event EventHandler SaveAsClick;

		public event EventHandler DelClick;

		public void DoDoubleClick()
		{
			if (DoubleClick != null) DoubleClick(this, EventArgs.Empty);
		}

		public void DoPreviewClick()
		{
			if (PreviewClick != null) PreviewClick(this, EventArgs.Empty);
		}

		public void DoAddClick()
		{
			// Outside modify state the click is dropped even when a handler is attached;
			// DoDelClick follows the same rule.
			if (IsModifyState && AddClick != null) AddClick(this, EventArgs.Empty);
		}

		public void DoSaveAsClick()
		{
			if (SaveAsClick != null) SaveAsClick(this, EventArgs.Empty);
		}

		public void DoDelClick()
		{
			if (IsModifyState && DelClick != null) DelClick(this, EventArgs.Empty);
		}

		/// <summary>
		/// 显示边框（标出选中的图片）
		/// </summary>
		public void ShowBorder()
		{
			// A 1-pixel border marks the selected image; HideBorder sets the border back to 0.
			BorderThickness = new System.Windows.Thickness(1);
		}

		public void HideBorder()
		{
			BorderThickness = new System.Windows.Thickness(0);
		}
	}

	public class CMNumberColumn : NumberColumn
	{
		/// <summary>
		/// 列不显示时，依它计算的表达式列也不显示
		/// </summary>
		public bool HideExpressColumnByIsVisible { get; set; }
	}

	public class CMToolBar : HPanel { }

	public class CMXWColumnSelect : Control { }

	/// <summary>
	/// 显示 html 的控件：载入时在宿主页面的 body 中放一个 div，其中的 iframe（IFrame）显示 Url 或 html 文本 Value；
	/// iframe 载入完（它的 onload）时引发 FrameLoaded
	/// </summary>
	public class CMHtmlViewer : Control
	{
		public CMHtmlViewer()
		{
			// ShowFrame runs on every Loaded; its guard keeps the frame from being created more
			// than once.
			Loaded += delegate { ShowFrame(); };
		}

		public string Url { get; set; }

		/// <summary>
		/// 页面中的 iframe，它的 Parent 是放它的 div；控件载入前为 null
		/// </summary>
		public System.Windows.Browser.HtmlElement IFrame { get; private set; }

		public event EventHandler FrameLoaded;

		private void ShowFrame()
		{
			// Loaded can fire again when the control is re-added to the tree; without this check a
			// second div would be appended.
			if (IFrame != null) return;

			System.Windows.Browser.HtmlDocument document = System.Windows.Browser.HtmlPage.Document;

			System.Windows.Browser.HtmlElement div = document.CreateElement("div"), frame = document.CreateElement("iframe");

			div.SetStyleAttribute("position", "absolute");

			// The size is copied only once, when the frame is created; later changes to Width or
			// Height do not reach the div.
			div.SetStyleAttribute("width", Width + "px");

			div.SetStyleAttribute("height", Height + "px");

			// Url takes priority; only when Url is null or empty does the text of Value become the
			// srcdoc. A null Value gives an empty string.
			if (string.IsNullOrEmpty(Url)) frame.SetAttribute("srcdoc", Convert.ToString(Value));
			else frame.SetAttribute("src", Url);

			// The handler is looked up each time the frame fires onload, so subscribers added
			// after ShowFrame are still notified.
			frame.AttachEvent("onload", delegate { if (FrameLoaded != null) FrameLoaded(this, EventArgs.Empty); });

			div.AppendChild(frame);

			// The div goes into the body of the host HTML page, not into the control's own visual
			// tree.
			document.Body.AppendChild(div);

			// IFrame is assigned last, so it stays null until the frame has been built.
			IFrame = frame;
		}
	}

	public class CMDateEdit : DateEdit
	{
		/// <summary>
		/// 查询条件的编号与参数名（查询条件框按它们保存所填的值）
		/// </summary>
		public int ParamsId { get; set; }

		public string ParamName { get; set; }

		/// <summary>
		/// 日期区间中的开始或结束
		/// </summary>
		public DateIntervalType DateInterval { get; set; }

		/// <summary>
		/// 可以不填（日期为空）
		/// </summary>
		public bool CanBlackText { get; set; }

		/// <summary>
		/// 显示标题标签
		/// </summary>
		public bool ShowLabel { get; set; }

		/// <summary>
		/// 按当前值重新显示文本
		/// </summary>
		public void RefreshText()
		{
			Render();
		}

		/// <summary>
		/// 值的类型：String 时值是“yyyy-MM-dd”的文字
		/// </summary>
		public Galbenia.Windows.Controls.ValueType ValueType { get; set; }

		protected override void OnValueChanged()
		{
			// In String mode an assigned DateTime is replaced by its text; for example, day 5 of
			// month 3 becomes text ending in "-03-05". The reassignment does not repeat, because
			// the new value is a string and no longer matches the DateTime test.
			if (ValueType == Galbenia.Windows.Controls.ValueType.String && Value is DateTime) Value = ((DateTime)Value).ToString("yyyy-MM-dd");
		}
	}

	public class CMXWSelectorEdit : XWSelectorEdit
	{
		/// <summary>
		/// 查询条件的编号与参数名（查询条件框按它们保存所填的值）
		/// </summary>
		public int ParamsId { get; set; }

		public string ParamName { get; set; }

		public CMXWSelectorEdit()
		{
			// By default focus moves on after a selection.
			FocusNextControl = true;
		}

		/// <summary>
		/// 选定后焦点移到下一个控件
		/// </summary>
		public bool FocusNextControl { get; set; }

		/// <summary>
		/// 同 FocusNextControl
		/// </summary>
		public bool AutoFocusNext
		{
			get { return FocusNextControl; }
			set { FocusNextControl = value; }
		}
	}

	public class CMPopupMenu : PopupMenu { }

	/// <summary>
	/// 产品的表格：可替换基本信息列标题中的文字，记着缺省隐藏的列
	/// </summary>
	public class CMXWGrid : XWGrid
	{
		/// <summary>
		/// 单据表格至少的行数
		/// </summary>
		public int CMMinRowCount { get; set; }

		/// <summary>
		/// 表达式文本列的值已标记（替换过变量）
		/// </summary>
		public bool IsExpressTextValueMarked { get; set; }

		/// <summary>
		/// 单元格显示时，在 CellRendering 之后引发
		/// </summary>
		public event EventHandler<DataGridCellRenderingEventArgs> CMCellRending;

		protected override void OnCellRendering(DataGridCellRenderingEventArgs e)
		{
			// The base runs first, so CMCellRending handlers see any changes that CellRendering
			// handlers made to e.
			base.OnCellRendering(e);

			if (CMCellRending != null) CMCellRending(this, e);
		}

		/// <summary>
		/// The list is read-only as a reference; callers add and remove field names on this
		/// instance.
		/// </summary>
		private readonly List<string> allDefaultHideColumn = new List<string>();

		/// <summary>
		/// 缺省隐藏的列的 DataField
		/// </summary>
		public List<string> AllDefaultHideColumn
		{
			get { return allDefaultHideColumn; }
		}

		/// <summary>
		/// 单据各列（按单据列号）的设置，由单据配置给出
		/// </summary>
		public Dictionary<Grasp.IndustryTrade.Controls.TBillColumnNumField, Grasp.IndustryTrade.Controls.BillColumn> CMVchNumbers { get; set; }

		/// <summary>
		/// 列名 → 该列的公式
		/// </summary>
		public Dictionary<string, Grasp.IndustryTrade.Controls.TFormulaInfo> FormulaColumnDic { get; set; }

		/// <summary>
		/// 列名 → 受它影响的公式列
		/// </summary>
		public Dictionary<string, List<string>> ColumnAffectFormulaColumnDic { get; set; }

		/// <summary>
		/// 只在组内相互计算的列组
		/// </summary>
		public List<List<string>> GridSelfCalcColumnGroup { get; set; }

		/// <summary>
		/// 自由项的计算已改变
		/// </summary>
		public bool CMFreeDomCalcModified { get; set; }

		/// <summary>
		/// 打印时带存货图片
		/// </summary>
		public bool CMPrintImage { get; set; }

		public CMXWGrid()
		{
			// The constructor makes all four collections non-null. Their setters are public, so a
			// page can replace them.
			CMVchNumbers = new Dictionary<Grasp.IndustryTrade.Controls.TBillColumnNumField, Grasp.IndustryTrade.Controls.BillColumn>();

			FormulaColumnDic = new Dictionary<string, Grasp.IndustryTrade.Controls.TFormulaInfo>();

			ColumnAffectFormulaColumnDic = new Dictionary<string, List<string>>();

			GridSelfCalcColumnGroup = new List<List<string>>();
		}

		public IHashObject CMGetRowData(int rowIndex)
		{
			// Exposes GetRowData by row index.
			return GetRowData(rowIndex);
		}

		/// <summary>
		/// 这一数据字段的列在合计行显示 value（没有这一列时不做什么）
		/// </summary>
		public void SetColumnSummaryByDataField(string dataField, object value)
		{
			Column column = FindColumn(dataField);

			// Null, DBNull or "" clears the summary. Anything else goes through Convert.ToDecimal
			// with the invariant culture, so "12.50" becomes 12.50m whatever the user's locale,
			// while non-numeric text throws.
			if (column != null) column.SummaryValue = value == null || value is DBNull || value as string == string.Empty ? (decimal?)null : Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// 选中行中这个单据字段的值（字段所在的列由 CMVchNumbers 给出；没有这一列或没有选中行时为空）
		/// </summary>
		public string this[Grasp.IndustryTrade.Controls.TBillColumnField field]
		{
			get
			{
				Grasp.IndustryTrade.Controls.BillColumn column;

				// Each bill field's enum value is its column number (BtfBatch equals blockno), so
				// a cast is enough for the lookup. An empty string is returned when there is no
				// selected row or no configured column.
				if (SelectedRowData == null || CMVchNumbers.TryGetValue((Grasp.IndustryTrade.Controls.TBillColumnNumField)field, out column) == false) return string.Empty;

				// A missing or null cell value also yields an empty string, never null.
				return SelectedRowData.GetValue<string>(column.szDataBaseName) ?? string.Empty;
			}
		}

		/// <summary>
		/// 高度随行数变化（没有绘制，只记着）
		/// </summary>
		public bool AutoHeight { get; set; }

		/// <summary>
		/// 选中的行是否勾选；设为 false 取消它的勾选
		/// </summary>
		public bool SelectedRowSelected
		{
			// SelectedRowIndex is -1 when no row is selected: the getter then returns false and
			// the setter does nothing.
			get { return SelectedRowIndex >= 0 && GetRowSelected(SelectedRowIndex); }
			set { if (SelectedRowIndex >= 0) SetRowSelected(SelectedRowIndex, value); }
		}

		/// <summary>
		/// 改名为 bandName 的列组（多层表头列）的标题
		/// </summary>
		public void SetBandColumCation(string bandName, string caption)
		{
			// Every level of every top column is walked. Only columns that have children count as
			// bands, and every band with that name is renamed, not just the first one found.
			foreach (Column band in Columns)
			{
				foreach (Column column in band.SelfAndDescendants())
				{
					if (column.Children.Count > 0 && column.Name == bandName) column.Caption = caption;
				}
			}
		}

		/// <summary>
		/// 单元格正在编辑（没有绘制时不会进入编辑，总是 false，除非页面设了它）
		/// </summary>
		public bool EditingMode { get; set; }

		/// <summary>
		/// 行加入表格之前：页面（BeforeInitRow 的处理者）给行填初值；sender 是 row
		/// </summary>
		public event EventHandler<ObjectEventArgs> BeforeInitRow;

		public void BeforeInitRowData(object row, object args)
		{
			// The row itself is the sender; args is wrapped in ObjectEventArgs.
			if (BeforeInitRow != null) BeforeInitRow(row, new ObjectEventArgs(args));
		}

		/// <summary>
		/// 把编辑好的一行（如从选择器带来的）加入表格：填在当前行之后第一个空行，没有空行时加在最后；返回行号
		/// </summary>
		public int AddOtherEditRow(IHashObject rowData)
		{
			// GetNextEmptyRow picks the position, and ModifyRowData writes the given values into
			// that row.
			int rowIndex = GetNextEmptyRow();

			ModifyRowData(rowIndex, rowData);

			return rowIndex;
		}
	}

	/// <summary>
	/// 表格的工具：刷新、定位、过滤按钮和每页行数
	/// </summary>
	public class CMGridOperationTools : Control
	{
		public CMGridOperationTools()
		{
			// By default the filter button is shown.
			GridFilterVisible = true;
		}

		public bool GridFilterVisible { get; set; }

		public int ChangePageSize { get; set; }

		public event EventHandler GridRefreshClick;

		public event EventHandler GridLocateClick;

		public event EventHandler GridFilterClick;

		public void SetChangePageSize(int pageSize)
		{
			ChangePageSize = pageSize;
		}

		/// <summary>
		/// 用户点击了工具中的按钮：Refresh、Locate 或 Filter
		/// </summary>
		public void DoToolClick(string tool)
		{
			// Exact, case-sensitive names select the event; any other name gives null, so the
			// click is ignored.
			EventHandler handler = tool == "Refresh" ? GridRefreshClick : tool == "Locate" ? GridLocateClick : tool == "Filter" ? GridFilterClick : null;

			// A disabled tools control raises nothing.
			if (IsEnabled && handler != null) handler(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// 页面的打印：报表名，以及打印哪个表格（OldGrid、CarpaGrid 是表格控件的名称）
	/// </summary>
	public class CMReportAction : ReportAction
	{
		/// <summary>
		/// 主从报表中主表与明细表相连的字段（“主表字段,明细字段”）
		/// </summary>
		public string MasterDetailKeyFields { get; set; }

		public bool MasterDetailKeyFieldVisible { get; set; }

		public string CMReportName { get; set; }

		public string OldGrid { get; set; }

		public string CarpaGrid { get; set; }

		public bool UseCarpaReport { get; set; }

		public override bool IsUsingCarpaReport
		{
			// Follows UseCarpaReport, which is false unless it is set.
			get { return UseCarpaReport; }
		}

		public event EventHandler PopMenuOpened;

		public event EventHandler PopMenuClosed;
	}
}
