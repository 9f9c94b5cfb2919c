/*
 * Looks up the tally book report's toolbar buttons, two status labels, sort check box, condition
 * label and grid by name, and stores them in typed fields. It then routes their events to a
 * TallyBookAction obtained from the form's Action property. Every control is fetched before any
 * subscription, since each += needs a non-null field. btnPrint, printAction, unaccount, accounted
 * and lblCondition are looked up without a handler.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.FAManage.Report {
    
    
    /// <summary>
    /// TallyBookForm
    /// </summary>
    public class TallyBookForm : Galbenia.Windows.Controls.Form {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnViewVoucher;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSummart;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.Label unaccount;
        
        internal Galbenia.Windows.Controls.Label accounted;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMCheckBox chkSortVoucherType;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// Marked DebuggerNonUserCode, so the debugger steps over it. The name strings must match
        /// the control names exactly.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
			this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
			this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
			this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
			this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
			this.btnViewVoucher = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnViewVoucher");
			this.btnSummart = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSummart");
			this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
			this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
			this.unaccount = this.GetControl<Galbenia.Windows.Controls.Label>("unaccount");
			this.accounted = this.GetControl<Galbenia.Windows.Controls.Label>("accounted");
			this.chkSortVoucherType = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCheckBox>("chkSortVoucherType");
			this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
			this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // Throws InvalidCastException unless Action is a TallyBookAction, before any event is
            // wired.
            TallyBookAction action = ((TallyBookAction)(this.Action));
			this.btnQuery.Click += new System.EventHandler(action.DoBtnQuery);
			// Unlike some of the other report forms, the grid here has no RefreshMenuClick
			// subscription, so only the toolbar button reaches DoBtnRefreshClick.
			this.btnRefresh.Click += new System.EventHandler(action.DoBtnRefreshClick);
			this.btnViewVoucher.Click += new System.EventHandler(action.DobtnViewVoucherClick);
			this.btnSummart.Click += new System.EventHandler(action.DoBtnSummart);
			this.btnHelp.Click += new System.EventHandler(action.HClick);
			this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
			// The check box is hooked through Click, not a value-change event. The handler runs on
			// a user click, not on a programmatic change of its checked state.
			this.chkSortVoucherType.Click += new System.EventHandler(action.DoSetSortVoucherTypeClick);
			this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDblClick);
			// BeforeDataBind fires ahead of binding, so DoBeforeDataBind can adjust the grid
			// before rows are bound and rendered.
			this.grid.BeforeDataBind += new System.EventHandler(action.DoBeforeDataBind);
			// The cell and row rendering handlers both run during drawing, cell-level for each
			// cell and row-level for each row.
			this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.OnCellRenderingAccount);
			this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(action.OnRowRendering);
        }
    }
}

#pragma warning restore 1591
