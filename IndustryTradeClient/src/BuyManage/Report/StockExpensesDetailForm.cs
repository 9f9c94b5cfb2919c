/*
 * Looks up the stock expenses detail form's named controls and stores each one in a typed field
 * when the form's action is initialized. Every lookup passes the control's name as a string to
 * GetControl along with the expected control type. The fields end up holding the toolbar buttons,
 * the print action, the condition label, the grid tools and the grid. This class attaches no event
 * handlers to any of them.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Report
{
	public class StockExpensesDetailForm : Galbenia.Windows.Controls.Form {
		internal Galbenia.Windows.Controls.HiddenField queryParams;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		internal Galbenia.Windows.Controls.Label lblCondition;
		internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

		/// <summary>
		/// Fills the fields declared above. Until this override runs, each of them is null, so any
		/// code that reads them must run after it.
		/// </summary>
		protected override void InitializeAction() {
			// Each string key must match the control's name in the form, so renaming a control
			// means changing its key here as well.
			this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
			this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
			this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
			this.btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
			this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
			this.btnCallBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCallBill");
			this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
			this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
			this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
			this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
			this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
		}
	}
}
