/*
 * Connects a balance report's toolbar, filter inputs and grid to an AtypeEmployeeBalanceAction.
 * InitializeAction looks up each control by its string name and stores it in the matching internal
 * field. It then casts Action to that action type and attaches the action's handlers, which is why
 * the lookups must run first. The zero-balance check box, the mode drop-down and the selector
 * edtAtype each feed an event into the action. The grid reports cell rendering and its refresh
 * menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// The internal fields are set only by InitializeAction here. They stay null until it has run.
    /// </summary>
    public class AtypeEmployeeBalanceForm : Form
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
        /// 过滤零余额
        /// </summary>
        internal CheckBox chkFilterZero;
        /// <summary>
        /// 模式
        /// </summary>
        internal DropDownEdit ddeMode;
        /// <summary>
        /// 选择部门核算属性
        /// </summary>
        internal XWSelectorEdit edtAtype;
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
            this.chkFilterZero = this.GetControl<CheckBox>("chkFilterZero");
            this.ddeMode = this.GetControl<DropDownEdit>("ddeMode");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The explicit cast throws InvalidCastException when Action is not an
            // AtypeEmployeeBalanceAction. All subscriptions below use this single instance.
            AtypeEmployeeBalanceAction action = ((AtypeEmployeeBalanceAction)(this.Action));
            this.btnQuery.Click += new System.EventHandler(action.DoBtnQueryClick);
            // BtnRefreshClick is shared with grid.RefreshMenuClick at the end, so the toolbar
            // refresh and the grid's refresh menu run the same handler.
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnDetail.Click += new System.EventHandler(action.DoBtnDetailClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            // The check box raises Click and the drop-down raises Change, both as plain
            // EventHandler delegates.
            this.chkFilterZero.Click += new System.EventHandler(action.DoCheckBoxClick);
            this.ddeMode.Change += new System.EventHandler(action.DoDropDownEditChange);
            // SelectorSelected carries SelectorSelectedEventArgs, so DoSelectorSelected must take
            // that argument type.
            this.edtAtype.SelectorSelected += new System.EventHandler<SelectorSelectedEventArgs>(action.DoSelectorSelected);
            // OnCellRendering must accept DataGridCellRenderingEventArgs to match CellRendering.
            // Because handlers are added with += and never removed, a second call to
            // InitializeAction would attach each one again.
            this.grid.CellRendering += new System.EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
    }
}
