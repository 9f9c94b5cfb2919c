/*
 * Connects a department balance report window to its action object. At load time it looks up each
 * named control in the layout and stores it in a typed field. It then routes toolbar clicks, the
 * Dtype selector pick and grid events to the action. All report behaviour sits in the action, so
 * this class only holds the lookups and the subscriptions. The toolbar refresh button and the
 * grid's refresh menu call the same method, so both start the same reload.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Galbenia.Windows;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    /// <summary>
    /// These internal fields stay null until InitializeAction assigns them, so nothing may read
    /// them before the base form calls that override.
    /// </summary>
    public class DepartmentMutilColBalanceForm : Galbenia.Windows.Controls.Form
    {
        #region Controls
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnVoucher;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDtype;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAtype;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        #endregion
        #region InitializeAction...
        /// <summary>
        /// The order of steps matters: every field is filled before any event is subscribed. Using
        /// `+=` on a field that is still null would throw a NullReferenceException.
        /// </summary>
        protected override void InitializeAction()
        {
            // GetControl looks up a control by its string name, which must match the name in the
            // layout. The hard cast throws an InvalidCastException if the control found there has
            // a different type.
            this.queryParams = (Galbenia.Windows.Controls.HiddenField)this.GetControl("queryParams");
            this.btnPrint = (Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton)this.GetControl("btnPrint");
            this.printAction = (Grasp.IndustryTrade.Controls.CMControls.CMReportAction)this.GetControl("printAction");
            this.btnQuery = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnQuery");
            this.btnRefresh = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnRefresh");
            this.btnVoucher = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnVoucher");
            this.btnHelp = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnHelp");
            this.btnClose = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnClose");
            this.edtDtype = (Galbenia.Windows.Controls.XWSelectorEdit)this.GetControl("edtDtype");
            this.edtAtype = (Galbenia.Windows.Controls.XWSelectorEdit)this.GetControl("edtAtype");
            this.lblCondition = (Galbenia.Windows.Controls.Label)this.GetControl("lblCondition");
            this.grid = (Grasp.IndustryTrade.Controls.CMControls.CMXWGrid)this.GetControl("grid");

            // The form's Action must be a DepartmentMutilColBalanceAction. Otherwise this cast
            // throws before any handler is attached, and the window gets no event wiring at all.
            DepartmentMutilColBalanceAction action = (DepartmentMutilColBalanceAction)this.Action;

            // Each subscription passes an action method as the handler, so the action receives the
            // button as sender together with empty-style EventArgs.
            this.btnQuery.Click += new System.EventHandler(action.DoBtnQueryClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnVoucher.Click += new System.EventHandler(action.btnVoucher_Click);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            // Only edtDtype reports selector picks to the action; edtAtype is looked up above but
            // gets no handler in this method.
            this.edtDtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoSelectorSelected);
            // The grid's cell rendering and row rendering go to separate action methods. Row
            // styling is therefore changed in OnSelfRowRendering and cell content in
            // OnCellRendering.
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(action.OnSelfRowRendering);
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDoubleClick);
            // The right-click refresh reuses BtnRefreshClick, the handler behind btnRefresh, so a
            // change to the reload logic affects both triggers.
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }   



        #endregion

    }
}
