/*
 * Connects a report window to an InVoiceStatAction. InitializeAction resolves twelve controls and
 * makes thirteen subscriptions: the form's Loading event, five toolbar clicks, a selection
 * drop-down, three grid-tool events and three grid events. The grid is the only control here whose
 * handlers receive typed per-cell arguments; all the others get plain EventArgs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SaleManage.Report
{
    public class InVoiceStatForm : Form
    {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        /// <summary>
        /// The drop-down is the one editable control outside the toolbar and grid; its Change goes
        /// to DoDDLOnChange.
        /// </summary>
        internal Galbenia.Windows.Controls.DropDownEdit ddlSelection;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// Marked as non-user code for the debugger. The lookups all come before the subscriptions,
        /// so each field is assigned before its event is used.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnDetailView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetailView");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.ddlSelection = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddlSelection");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // Direct cast; any other Action type throws InvalidCastException here and nothing is
            // subscribed.
            InVoiceStatAction action = ((InVoiceStatAction)(this.Action));
            // Runs the action's DoLoading on the form's Loading event.
            this.Loading += new System.EventHandler(action.DoLoading);
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
            this.btnDetailView.Click += new System.EventHandler(action.BtnDetailViewClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            this.ddlSelection.Change += new System.EventHandler(action.DoDDLOnChange);
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            // The row double-click handler gets plain EventArgs, which carry no row data.
            this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDblClick);
            // DoCellRendering receives DataGridCellRenderingEventArgs, the per-cell rendering
            // arguments of the grid library.
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.DoCellRendering);
            // Cell clicks arrive with DataGridCellClickEventArgs, separate from the row
            // double-click handler above.
            this.grid.CellClick += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellClickEventArgs>(action.OnCellClick);
        }

        public InVoiceStatForm()
        {
        }
    }
}
