/*
 * Connects the detail report screen to its AtypeVendorDetailAction. InitializeAction fetches
 * fourteen named controls into internal fields, casts this.Action to AtypeVendorDetailAction and
 * subscribes that object's handlers. Unlike the balance form, it has no query or detail button or
 * filter check box, and it adds voucher and summary buttons and the unaccount and accounted
 * labels. It hooks three grid events: cell rendering, row rendering and row double-click. Refresh
 * reaches BtnRefreshClick from both the toolbar and the grid menu.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Windows.Browser;

namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
    /// <summary>
    /// 往来单位明细表
    /// </summary>
    [Action(typeof(AtypeVendorDetailAction))]
    public class AtypeVendorDetailForm : Form
    {
        #region 元素

        #region 控件

        /// <summary>
        /// Internal fields stay null until InitializeAction fills them; the unaccount and accounted
        /// labels are looked up like the other controls.
        /// </summary>
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnVoucher;
        internal CMToolButton btnSummary;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label unaccount;
        internal Label accounted;
        internal XWSelectorEdit edtAtype;
        internal DropDownEdit ddeMode;
        internal Label lblCondition;
        internal CMXWGrid grid;

        /// <summary>
        /// Every field is assigned before any event is subscribed, since the += lines dereference
        /// btnRefresh, grid and the other controls.
        /// </summary>
        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnVoucher = GetControl<CMToolButton>("btnVoucher");
            btnSummary = GetControl<CMToolButton>("btnSummary");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            unaccount = GetControl<Label>("unaccount");
            accounted = GetControl<Label>("accounted");
            edtAtype = GetControl<XWSelectorEdit>("edtAtype");
            ddeMode = GetControl<DropDownEdit>("ddeMode");
            lblCondition = GetControl<Label>("lblCondition");
            grid = GetControl<CMXWGrid>("grid");

            // Throws InvalidCastException if this.Action is not an AtypeVendorDetailAction, the
            // type named in the Action attribute on this class.
            AtypeVendorDetailAction action = (AtypeVendorDetailAction)this.Action;
            // Shares BtnRefreshClick with grid.RefreshMenuClick at the end of this method.
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            // The voucher and summary handlers use underscore names, unlike the Do-prefixed ones;
            // each delegate binds to the action's method by name at compile time, so renaming one
            // breaks this line.
            this.btnVoucher.Click += new EventHandler(action.btnVoucher_Click);
            this.btnSummary.Click += new EventHandler(action.btnSummary_Click);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new EventHandler(action.DoBtnCloseClick);
            this.edtAtype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoSelectorSelected);
            this.ddeMode.Change += new EventHandler(action.DoDropDownEditChange);
            // The grid events pass typed args: OnCellRendering takes
            // DataGridCellRenderingEventArgs and OnRowRendering takes
            // DataGridRowRenderingEventArgs, while OnRowDoubleClick uses the plain EventHandler
            // signature.
            this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RowRendering += new EventHandler<DataGridRowRenderingEventArgs>(action.OnRowRendering);
            this.grid.RowDoubleClick += new EventHandler(action.OnRowDoubleClick);
            this.grid.RefreshMenuClick += new EventHandler(action.BtnRefreshClick);
        }

        #endregion 控件

        #region 事件

        #endregion 事件

        #endregion 元素
    }
}
