/*
 * Connects the balance report screen to its AtypeVendorBalanceAction. InitializeAction looks up
 * thirteen named controls with GetControl and stores them in internal fields. It then casts
 * this.Action to AtypeVendorBalanceAction and subscribes that one object's handlers to ten control
 * events. The toolbar refresh button and the grid's refresh menu both go to BtnRefreshClick, so
 * the two paths refresh the same way.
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
    /// 往来单位余额表
    /// </summary>
    [Action(typeof(AtypeVendorBalanceAction))]
    public class AtypeVendorBalanceForm : Form
    {
        #region 元素

        #region 控件

        /// <summary>
        /// Internal, so any type in the assembly, the action included, can reach these controls;
        /// each field stays null until InitializeAction assigns it.
        /// </summary>
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnDetail;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal XWSelectorEdit edtAtype;
        internal CheckBox chkFilterZero;
        internal DropDownEdit ddeMode;
        internal Label lblCondition;
        internal CMXWGrid grid;

        /// <summary>
        /// The lookups must come before the subscriptions, because each += dereferences a field and
        /// would throw NullReferenceException on one that is still null.
        /// </summary>
        protected override void InitializeAction()
        {
            // Each string is the key GetControl searches for, and each equals the field it fills;
            // renaming a field does not change its key.
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnQuery = GetControl<CMToolButton>("btnQuery");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnDetail = GetControl<CMToolButton>("btnDetail");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            edtAtype = GetControl<XWSelectorEdit>("edtAtype");
            chkFilterZero = GetControl<CheckBox>("chkFilterZero");
            ddeMode = GetControl<DropDownEdit>("ddeMode");
            lblCondition = GetControl<Label>("lblCondition");
            grid = GetControl<CMXWGrid>("grid");

            // The explicit cast throws InvalidCastException if this.Action holds any type other
            // than AtypeVendorBalanceAction, the type named in the class's Action attribute.
            AtypeVendorBalanceAction action = (AtypeVendorBalanceAction)this.Action;

            this.btnQuery.Click += new System.EventHandler(action.DoBtnQueryClick);
            // BtnRefreshClick is also attached to grid.RefreshMenuClick below, so any change to it
            // affects both the toolbar button and the grid menu.
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnDetail.Click += new EventHandler(action.DoBtnDetailClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            this.edtAtype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoSelectorSelected);
            this.chkFilterZero.Click += new EventHandler(action.DoCheckBoxClick);
            this.ddeMode.Change += new EventHandler(action.DoDropDownEditChange);
            this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RefreshMenuClick += new EventHandler(action.BtnRefreshClick);
        }

        #endregion 控件

        #region 事件

        #endregion 事件

        #endregion 元素
    }
}
