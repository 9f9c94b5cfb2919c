/*
 * Wires the other-stock detail report form to its action. InitializeAction resolves ten named
 * controls into the fields, covering the hidden query parameters, print button and print action,
 * four toolbar buttons, condition label, grid tools and grid. It then casts Action to
 * OtherStockDetailAction and attaches two handlers: the view button's click and the form's Loading
 * event.
 */
using System.Windows;

using Galbenia.Windows.Controls;

using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
	public partial class OtherStockDetailForm : Form
	{
	    // The controls that OtherStockDetailForm.xaml names, and the handlers of the action that its events name.
	    internal Galbenia.Windows.Controls.HiddenField queryParams;
	    internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
	    internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
	    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
	    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
	    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;
	    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
	    internal Galbenia.Windows.Controls.Label lblCondition;
	    internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
	    internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

	    /// <summary>
	    /// All ten lookups come first, because btnView must already hold its control when its Click
	    /// event is subscribed below.
	    /// </summary>
	    protected override void InitializeAction()
	    {
	        this.queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
	        this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
	        this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
	        this.btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
	        this.btnView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnView");
	        this.BtnCostCaculate = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("BtnCostCaculate");
	        this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
	        this.lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
	        this.GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
	        this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
	        // This direct cast throws InvalidCastException when the form's Action is not an
	        // OtherStockDetailAction, leaving both events unsubscribed.
	        OtherStockDetailAction action = (OtherStockDetailAction)this.Action;
	        // Only the view button's click is routed here, to BtnViewBillClick. The refresh, cost
	        // and close buttons get no handler in this method.
	        this.btnView.Click += new System.EventHandler(action.BtnViewBillClick);
	        // OnLoading is tied to the form's Loading event.
	        this.Loading += new System.EventHandler(action.OnLoading);
	    }
	}
}
