/*
 * Declares typed fields for a report form's toolbar, title, condition label and grid. This part of
 * the partial class only declares them. It neither assigns them nor attaches any handler, so the
 * fields hold null until some other code sets them.
 */
#pragma warning disable 1591



using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.BuyManage.Report
{ 
	public partial class GoodestimateLayForm : Galbenia.Windows.Controls.Form
	{
		#region 控件
#pragma warning disable 169
		/// <summary>
		/// The queryParams hidden field is declared next to lblCondition and the grid. Nothing here
		/// reads it or writes it.
		/// </summary>
		internal Galbenia.Windows.Controls.HiddenField queryParams;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblname;
		internal Galbenia.Windows.Controls.Label lblCondition;
		internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
		/// <summary>
		/// The grid is the last declared field. GridOperation sits just above it as a separate
		/// control.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
#pragma warning restore 169
		#endregion
	}
}
