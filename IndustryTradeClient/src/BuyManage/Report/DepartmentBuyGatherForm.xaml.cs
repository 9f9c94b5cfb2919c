/*
 * Declares the controls of a report form, such as the query and view buttons, a print action, a
 * condition label and a grid, as internal fields of a partial form class, and wires no events
 * here. Warning 1591 is turned off for the undocumented members. Warning 169 is turned off only
 * around the fields, because this part never reads them.
 */
#pragma warning disable 1591



using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.BuyManage.Report
{ 
	public partial class DepartmentBuyGatherForm : Galbenia.Windows.Controls.Form
	{
		#region 控件
#pragma warning disable 169
		/// <summary>
		/// IsShowDetail is a hidden flag kept beside queryParams for the detail view.
		/// btnStockBuyGather and btEmployBuyGather lead to related purchase totals; ckbShowAllType
		/// is a checkbox next to them.
		/// </summary>
		internal Galbenia.Windows.Controls.HiddenField queryParams;
		internal Galbenia.Windows.Controls.HiddenField IsShowDetail;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
		/// <summary>
		/// btnListView and btnDetailView sit side by side, so the same report can switch between a
		/// list view and a detail view.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnStockBuyGather;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btEmployBuyGather;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		internal Galbenia.Windows.Controls.CheckBox ckbShowAllType;
		internal Galbenia.Windows.Controls.Label lblCondition;
		internal Galbenia.Windows.Controls.Label lblname;
		/// <summary>
		/// Each field name should match its control's name in the XAML, or a lookup by name finds
		/// nothing for that field.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
#pragma warning restore 169
		#endregion
	}
}
