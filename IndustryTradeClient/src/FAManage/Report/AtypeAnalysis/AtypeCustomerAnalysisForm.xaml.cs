/*
 * Connects the customer analysis report form to AtypeCustomerAnalysisAction. InitializeAction
 * binds nine controls by name. It then routes the query, refresh, help and close buttons and the
 * grid's cell rendering, row rendering and refresh menu to the action. The print button, report
 * action and the title and condition labels have no handler here. Fields must be set first, since
 * subscribing through a null field throws NullReferenceException.
 */
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
    public class AtypeCustomerAnalysisForm : Form
    {
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblTitle;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lblTitle");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");

            // The cast to the concrete action type throws InvalidCastException if Action holds
            // another type, so no handler below would be attached.
            AtypeCustomerAnalysisAction CurrentAction = ((AtypeCustomerAnalysisAction)(this.Action));
            this.btnQuery.Click += new System.EventHandler(CurrentAction.btnQueryClick);
            this.btnRefresh.Click += new System.EventHandler(CurrentAction.BtnRefreshClick);
            this.btnHelp.Click += new System.EventHandler(CurrentAction.btnHelpClick);
            this.btnClose.Click += new System.EventHandler(CurrentAction.btnCloseClick);
            // The grid's rendering events use the generic EventHandler with their own argument
            // types, so the action's handlers must take those argument classes.
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(CurrentAction.gridCellRendering);
            this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(CurrentAction.gridRowRendering);
            // RefreshMenuClick shares BtnRefreshClick with btnRefresh, so the grid's menu and the
            // toolbar button refresh the same way.
            this.grid.RefreshMenuClick += new System.EventHandler(CurrentAction.BtnRefreshClick);
        }
    }
}
