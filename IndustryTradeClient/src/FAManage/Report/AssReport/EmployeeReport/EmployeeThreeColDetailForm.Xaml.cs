/*
 * Fills references to the EmployeeThreeColDetail report window's controls: hidden query
 * parameters, print controls, toolbar buttons, the labels unaccount and accounted, the ddeMode
 * drop-down, two selector edits, a condition label and the grid. It then routes their events to
 * the form's Action, cast to EmployeeThreeColDetailAction. The grid's CellRendering and
 * RowRendering events are wired as well, so the action is called for individual cells and rows.
 * Lookups precede subscriptions because each subscription dereferences a field filled just before.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.FAManage.Report;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    #region 界面事件
    /// <summary>
    /// EmployeeThreeColDetail.xaml 的交互逻辑
    /// </summary>
    public class EmployeeThreeColDetailForm : Form 
    {
        #region stroyboard 自动生成的变量

        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnVoucher;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSummary;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Label unaccount;
        internal Label accounted;
        internal DropDownEdit ddeMode;
        internal XWSelectorEdit edtEtype;
        internal XWSelectorEdit edtAtype;
        internal Label lblCondition;
        internal CMXWGrid grid;
        /// <summary>
        /// Marks the method as non-user code, so a debugger with Just My Code enabled steps over
        /// it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnVoucher = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnVoucher");
            this.btnSummary = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSummary");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.unaccount = this.GetControl<Galbenia.Windows.Controls.Label>("unaccount");
            this.accounted = this.GetControl<Galbenia.Windows.Controls.Label>("accounted");
            this.ddeMode = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddeMode");
            this.edtEtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEtype");
            this.edtAtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAtype");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // Explicit cast of Action. It throws InvalidCastException if Action is another type,
            // before any handler is attached.
            EmployeeThreeColDetailAction eventListener = ((EmployeeThreeColDetailAction)(this.Action));
            // BtnRefreshClick is also attached to the grid's RefreshMenuClick, so the toolbar
            // button and the grid's refresh menu run the same handler.
            this.btnRefresh.Click += new System.EventHandler(eventListener.BtnRefreshClick);
            this.btnVoucher.Click += new System.EventHandler(eventListener.btnVoucher_Click);
            this.btnSummary.Click += new System.EventHandler(eventListener.btnSummary_Click);
            this.btnHelp.Click += new System.EventHandler(eventListener.HClick);
            this.btnClose.Click += new System.EventHandler(eventListener.DoBtnCloseClick);
            // Change is a plain EventHandler, so DoDropDownEditChange receives the drop-down as
            // sender and plain EventArgs by signature.
            this.ddeMode.Change += new System.EventHandler(eventListener.DoDropDownEditChange);
            // edtEtype and edtAtype share DoSelectorSelected. That handler receives the raising
            // control as sender plus a SelectorSelectedEventArgs, and those are what it has to
            // tell the two selectors apart.
            this.edtEtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(eventListener.DoSelectorSelected);
            this.edtAtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(eventListener.DoSelectorSelected);
            // CellRendering and RowRendering pass typed argument classes,
            // DataGridCellRenderingEventArgs and DataGridRowRenderingEventArgs, to OnCellRendering
            // and OnRowRendering.
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(eventListener.OnCellRendering);
            this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(eventListener.OnRowRendering);
            this.grid.RowDoubleClick += new System.EventHandler(eventListener.OnRowDoubleClick);
            this.grid.RefreshMenuClick += new System.EventHandler(eventListener.BtnRefreshClick);
        }
        #endregion 自动生成的变量
    }

    #endregion 界面事件
}
