/*
 * Connects a balance report's toolbar, filter inputs and grid to a CustomerAtypeBalanceAction.
 * InitializeAction fetches each control by string name into its field, casts Action to that action
 * type and subscribes the action's handlers. Fetching comes first, because every subscription
 * reads a field. Besides the buttons, the selector edtBtype, the zero-balance check box and the
 * mode drop-down each raise an event into the action, and the grid reports both cell rendering and
 * its refresh menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// The fields are internal and stay null until InitializeAction assigns them. No other code
    /// here sets them.
    /// </summary>
    public class CustomerAtypeBalanceForm : Form
    {
        /// <summary>
        /// 查询参数
        /// </summary>
        internal HiddenField queryParams;
        /// <summary>
        /// 打印按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        /// <summary>
        /// 打印报表功能定义
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        /// <summary>
        /// 条件按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        /// <summary>
        /// 刷新按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        /// <summary>
        /// 明细按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetail;
        /// <summary>
        /// 帮助按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        /// <summary>
        /// 关闭按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        /// <summary>
        /// 选择往来核算属性
        /// </summary>
        internal XWSelectorEdit edtBtype;
        /// <summary>
        /// 过滤零余额
        /// </summary>
        internal CheckBox chkFilterZero;
        /// <summary>
        /// 模式
        /// </summary>
        internal DropDownEdit ddeMode;
        /// <summary>
        /// 查询条件Label
        /// </summary>
        internal Label lblCondition;
        /// <summary>
        /// 网格
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        /// <summary>
        /// DebuggerNonUserCode makes the debugger treat this method as non-user code, so with Just
        /// My Code on, stepping passes over it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnDetail = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetail");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.edtBtype = this.GetControl<XWSelectorEdit>("edtBtype");
            this.chkFilterZero = this.GetControl<CheckBox>("chkFilterZero");
            this.ddeMode = this.GetControl<DropDownEdit>("ddeMode");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The explicit cast throws InvalidCastException if Action holds any type other than
            // CustomerAtypeBalanceAction. All handlers below are bound to this one instance.
            CustomerAtypeBalanceAction action = ((CustomerAtypeBalanceAction)(this.Action));
            this.btnQuery.Click += new System.EventHandler(action.DoBtnQueryClick);
            // BtnRefreshClick also serves grid.RefreshMenuClick below, so both refresh entries run
            // one handler.
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnDetail.Click += new System.EventHandler(action.DoBtnDetailClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            // SelectorSelected is typed with SelectorSelectedEventArgs, so DoSelectorSelected must
            // accept that argument type. The check box raises Click and the drop-down raises
            // Change, both as plain EventHandler.
            this.edtBtype.SelectorSelected += new System.EventHandler<SelectorSelectedEventArgs>(action.DoSelectorSelected);
            this.chkFilterZero.Click += new System.EventHandler(action.DoCheckBoxClick);
            this.ddeMode.Change += new System.EventHandler(action.DoDropDownEditChange);
            // OnCellRendering must accept DataGridCellRenderingEventArgs to match the grid's
            // CellRendering event.
            this.grid.CellRendering += new System.EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
    }
}
