/*
 * Declares typed fields for a report form with print, query, refresh, chart, help and close
 * buttons, plus a condition label and a grid. This part of the partial class only declares the
 * fields. It gives them no values and wires no events.
 */
#pragma warning disable 1591



using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.BuyManage.Report
{ 
	public partial class PurchasePriceAnalyseForm : Galbenia.Windows.Controls.Form
	{
		#region 控件
#pragma warning disable 169
		internal Galbenia.Windows.Controls.HiddenField queryParams;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
		/// <summary>
		/// btnPurchaseChart takes the toolbar slot that GoodestimateLayForm gives to btnCallBill.
		/// Unlike that form, lblname here is a plain Label.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPurchaseChart;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		internal Galbenia.Windows.Controls.Label lblCondition;
		internal Galbenia.Windows.Controls.Label lblname;
		internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
		/// <summary>
		/// The grid is declared next to GridOperation. Nothing here links the two.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
#pragma warning restore 169
		#endregion
	}
}
