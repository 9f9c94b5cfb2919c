/*
 * Binds the department analysis report form to AtypeDepartmentAnalysisAction. InitializeAction
 * fetches nine attribute-declared controls into internal fields, casts Action, and attaches
 * handlers for query, refresh, help, close and the grid's cell, row and refresh-menu events. The
 * lookups must finish before the subscriptions, since each += reads a field.
 */
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using System;
using IndustryTradeClient.FAManage.Report.AtypeAnalysis;

namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
    /// <summary>
    /// The nine RequireControl entries match the nine GetControl calls one for one.
    /// </summary>
    [XmlPersistId("be447384-3238-4a88-886a-a43c108924e2")]
    [RequireControl(typeof(CMToolPrintButton), "btnPrint")]
    [RequireControl(typeof(CMReportAction), "printAction")]
    [RequireControl(typeof(CMToolButton), "btnQuery")]
    [RequireControl(typeof(CMToolButton), "btnRefresh")]
    [RequireControl(typeof(CMToolButton), "btnHelp")]
    [RequireControl(typeof(CMToolButton), "btnClose")]
    [RequireControl(typeof(CMTitleLable), "lblTitle")]
    [RequireControl(typeof(Label), "lblCondition")]
    [RequireControl(typeof(CMXWGrid), "grid")]
    public class AtypeDepartmentAnalysisForm : Form
    {
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lblTitle;
        internal Label lblCondition;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQuery = this.GetControl<CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblTitle = this.GetControl<CMTitleLable>("lblTitle");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<CMXWGrid>("grid");

            // A mismatched Action type throws InvalidCastException here, before any handler is
            // attached.
            AtypeDepartmentAnalysisAction action = (AtypeDepartmentAnalysisAction)this.Action;
            this.btnQuery.Click += new EventHandler(action.btnQueryClick);
            this.btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
            this.btnHelp.Click += new EventHandler(action.btnHelpClick);
            this.btnClose.Click += new EventHandler(action.btnCloseClick);
            // Cell and row rendering each get their own handler. No double-click handler is
            // attached on this grid.
            this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.gridCellRendering);
            this.grid.RowRendering += new EventHandler<DataGridRowRenderingEventArgs>(action.gridRowRendering);
            // Reuses BtnRefreshClick, so the grid menu refresh matches the toolbar refresh.
            this.grid.RefreshMenuClick += new EventHandler(action.BtnRefreshClick);
        }
    }
}
