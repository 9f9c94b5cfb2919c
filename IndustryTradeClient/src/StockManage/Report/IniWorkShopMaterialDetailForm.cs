/*
 * Declares the controls of a report form on the Galbenia Form base: a hidden queryParams field, a
 * print button with its report action, query-condition, refresh, view, help and close toolbar
 * buttons, a title label, a condition label and a grid.
 */
namespace IndustryTradeClient.StockManage.Report
{
	using Galbenia.Windows.Controls;
	using Galbenia.Windows;

	public class IniWorkShopMaterialDetailForm : Galbenia.Windows.Controls.Form
	{
		#region Control Variables
		/// <summary>
		/// The fields are internal rather than private, so other types in the same assembly can
		/// reach these controls directly.
		/// </summary>
		internal Galbenia.Windows.Controls.HiddenField queryParams;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
		internal Galbenia.Windows.Controls.Label lblCondition;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
		#endregion
	}
}
