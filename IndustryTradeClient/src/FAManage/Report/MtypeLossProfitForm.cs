/*
 * Wires a report form that has a toolbar, a condition label and one grid to its action object.
 * InitializeAction looks up each control by layout name, casts Action to MtypeLossProfitAction,
 * and routes five button clicks and four grid events to it. Through the grid's cell-rendering,
 * after-reset and row-number events, the action takes part in how the grid draws, refreshes and
 * numbers its rows. A row double-click goes to a separate handler. btnPrint, printAction and
 * lblCondition are stored in fields but get no handler here.
 */
namespace IndustryTradeClient.FAManage.Report
{
    public class MtypeLossProfitForm : Galbenia.Windows.Controls.Form
    {
#pragma warning disable 1591
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPre;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
#pragma warning restore 1591
        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method. Fields are filled before
        /// the += lines, which dereference them.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnQuery = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnPre = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPre");
            btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast throws InvalidCastException unless Action is a MtypeLossProfitAction.
            IndustryTradeClient.FAManage.Report.MtypeLossProfitAction action = ((IndustryTradeClient.FAManage.Report.MtypeLossProfitAction)(this.Action));
            this.btnQuery.Click += new System.EventHandler(action.btnQueryClick);
            this.btnRefresh.Click += new System.EventHandler(action.DoBtnRefreshClick);
            this.btnPre.Click += new System.EventHandler(action.DobtnPreCLick);
            this.btnHelp.Click += new System.EventHandler(action.btnHelpClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            // CellRendering hands gridCellRendering a DataGridCellRenderingEventArgs while cells
            // are rendered, so work done there runs during every redraw.
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.gridCellRendering);
            this.grid.AfterReset += new System.EventHandler(action.gridAfterReset);
            // GetRowNo hands DoGetRowNo a DataGridGetRowNoEventArgs, giving the action a hook into
            // the row numbers the grid shows.
            this.grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>(action.DoGetRowNo);
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDblClick);
        }
    }
}
