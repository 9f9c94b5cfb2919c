/*
 * Builds a free-gift sales report screen whose buttons and grid are all served by one action
 * object. InitializeAction resolves every named control into a field, casts Action, then
 * subscribes the action's handlers to toolbar clicks, grid tool events and grid callbacks. Fields
 * stay null until InitializeAction has run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.SaleManage.Report;
using System.Windows.Controls.Primitives;
using ClientCommonLibrary;
using System.Windows.Browser;

namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// Report screen for goods given free with sales. It binds toolbar buttons, grid tool events
    /// and grid callbacks to PtypeSaleGiveGatherAction.
    /// </summary>
    public class PtypeSaleGiveGatherForm : Form
    {
        internal HiddenField queryParams;
        /// <summary>
        /// InitializeAction attaches no Click handler to btnPrint.
        /// </summary>
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnPreLevel;
        internal CMToolButton btnListView;
        internal CMToolButton btnDetailView;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        /// <summary>
        /// Every GetControl call must finish before the cast and the subscriptions, since each +=
        /// dereferences one of these fields and would throw on a field still null.
        /// </summary>
        protected override void InitializeAction()
        {
            // The string passed to each lookup must match the control's name in the form markup,
            // so renaming a control there means renaming it here too.
            queryParams = this.GetControl<HiddenField>("queryParams");
            btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            printAction = this.GetControl<CMReportAction>("printAction");
            btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            btnPreLevel = this.GetControl<CMToolButton>("btnPreLevel");
            btnListView = this.GetControl<CMToolButton>("btnListView");
            btnDetailView = this.GetControl<CMToolButton>("btnDetailView");
            btnHelp = this.GetControl<CMToolButton>("btnHelp");
            btnClose = this.GetControl<CMToolButton>("btnClose");
            lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            // The filter, locate and refresh events of GridOperation are handled by the action,
            // not by this form.
            GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            // The grid's summary, row number and double-click callbacks also go to the action.
            grid = this.GetControl<CMXWGrid>("grid");
            // The cast fails at runtime unless the form's Action is a PtypeSaleGiveGatherAction.
            var action = (PtypeSaleGiveGatherAction) this.Action;
	        // queryParams, printAction and lblCondition are looked up but get no handler here, so
	        // the action reaches them through the form's fields.
	        this.btnQueryCond.Click+= action.BtnQueryConditonClick;this.btnRefresh.Click+= action.BtnRefreshData;this.btnPreLevel.Click+= action.BtnUpLevel;this.btnListView.Click+= action.BtnListClick;this.btnDetailView.Click+= action.BtnDetailClick;this.btnHelp.Click+= action.BtnHClick;this.btnClose.Click+= action.BtnCloseClick;this.GridOperation.GridFilterClick+= action.DoFilterClick;this.GridOperation.GridLocateClick+= action.DoLocateClick;this.GridOperation.GridRefreshClick+= action.DoGridRefresh;this.grid.SummaryLoaded+= action.gridOnSummaryLoaded;this.grid.GetRowNo+= action.DoGetRowNo;this.grid.RowDoubleClick+= action.DoRowDoubleClick;
}
        /// <summary>
        /// The constructor does no setup; all control lookups and event wiring happen in
        /// InitializeAction.
        /// </summary>
        public PtypeSaleGiveGatherForm()
        {
        }
    }
}
