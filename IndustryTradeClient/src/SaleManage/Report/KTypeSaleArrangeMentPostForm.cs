/*
 * Looks up this report form's controls by name from its view, stores them in fields, and hands
 * their click, check, selection and grid events to handlers on the form's
 * KTypeSaleArrangeMentPostAction. The form itself holds no report logic; the wiring exists only
 * after InitializeAction runs.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Report
{
	/// <summary>
	/// 仓库销售汇总表
	/// </summary>
	public class KTypeSaleArrangeMentPostForm : Form
	{
		internal HiddenField queryParams;

		internal CMToolPrintButton btnPrint;

		internal CMReportAction printAction;

		internal CMToolButton btnQueryCond;

		internal CMToolButton btnRefresh;

		internal CMToolButton btnPreLevel;

		internal CMToolButton btnListView;

		internal CMToolButton btnDetailView;

		internal CMToolButton btnPrice;

		internal CMToolButton BtnCostCaculate;

		internal CMToolButton btnQueryByPType;

		internal CMToolButton btnHelp;

		internal CMToolButton btnClose;

		internal CheckBox ckbShowAllType;

		internal Label lblCondition;

		internal CMGridOperationTools GridOperation;

		internal CMXWGrid grid;

		/// <summary>
		/// 同客户销售汇总表（BTypeSaleArrangeMentPostForm）：从视图取控件，接上 KTypeSaleArrangeMentPostAction 的处理
		/// </summary>
		protected override void InitializeAction()
		{
			// The cast throws InvalidCastException if Action is some other type; a null Action
			// passes the cast but fails at the first subscription below.
			KTypeSaleArrangeMentPostAction action = (KTypeSaleArrangeMentPostAction)this.Action;
			// All lookups run before any subscription, because each += below dereferences a field
			// filled here.
			queryParams = GetControl<HiddenField>("queryParams");
			btnPrint = GetControl<CMToolPrintButton>("btnPrint");
			printAction = GetControl<CMReportAction>("printAction");
			btnQueryCond = GetControl<CMToolButton>("btnQueryCond");
			btnRefresh = GetControl<CMToolButton>("btnRefresh");
			btnPreLevel = GetControl<CMToolButton>("btnPreLevel");
			btnListView = GetControl<CMToolButton>("btnListView");
			btnDetailView = GetControl<CMToolButton>("btnDetailView");
			btnPrice = GetControl<CMToolButton>("btnPrice");
			BtnCostCaculate = GetControl<CMToolButton>("BtnCostCaculate");
			btnQueryByPType = GetControl<CMToolButton>("btnQueryByPType");
			btnHelp = GetControl<CMToolButton>("btnHelp");
			btnClose = GetControl<CMToolButton>("btnClose");
			ckbShowAllType = GetControl<CheckBox>("ckbShowAllType");
			lblCondition = GetControl<Label>("lblCondition");
			GridOperation = GetControl<CMGridOperationTools>("GridOperation");
			grid = GetControl<CMXWGrid>("grid");
			// Each += adds another handler, so running this method twice would make every event
			// call its handler twice.
			btnQueryCond.Click += action.BtnQueryConditonClick;
			btnRefresh.Click += action.BtnRefreshClick;
			btnPreLevel.Click += action.DoBtnPreLevelClick;
			btnListView.Click += action.DoListBase;
			btnPrice.Click += action.btnPriceClick;
			BtnCostCaculate.Click += action.BtnCostCaculateClick;
			btnQueryByPType.Click += action.btnQueryByPTypeClick;
			btnHelp.Click += action.HOnClick;
			btnClose.Click += action.BtnCloseClick;
			ckbShowAllType.CheckedChange += action.CKBShowAllPtypeOnchange;
			// The grid tool strip's filter, locate and refresh events go to the same action as the
			// toolbar buttons.
			GridOperation.GridFilterClick += action.DoFilterClick;
			GridOperation.GridLocateClick += action.DoLocateClick;
			GridOperation.GridRefreshClick += action.DoGridRefresh;
			grid.SelectionChanged += action.OnGridSelectionChanged;
			grid.RowDoubleClick += action.DoRowDblClick;
			grid.GetRowNo += action.DoGetRowNo;
		}
	}
}
