/*
 * Looks up the vendor three-column balance report's toolbar buttons, selectors, mode drop-down,
 * condition label and grid by name and stores them in typed fields. It then routes their events to
 * a VendorThreeColBalanceAction taken from the form's Action property. All control lookups come
 * before any subscription, because each += needs the field already set. If a lookup yielded null,
 * the matching += would throw NullReferenceException. queryParams, btnPrint, printAction and
 * lblCondition are fetched but get no handler here.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport {
    
    
    /// <summary>
    /// VendorThreeColBalanceForm
    /// </summary>
    public class VendorThreeColBalanceForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetail;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtBtype;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAtype;
        
        internal Galbenia.Windows.Controls.DropDownEdit ddeMode;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// The debugger steps over this method because of DebuggerNonUserCode. Each name string
        /// passed to GetControl must match the control's name exactly, and the generic argument
        /// must match its type.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
			this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
			this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
			this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
			this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
			this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
			this.btnDetail = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetail");
			this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
			this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
			this.edtBtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBtype");
			this.edtAtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAtype");
			this.ddeMode = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddeMode");
			this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
			this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // Throws InvalidCastException if Action is not a VendorThreeColBalanceAction, before
            // any handler is attached.
            VendorThreeColBalanceAction action = ((VendorThreeColBalanceAction)(this.Action));
			this.btnQuery.Click += new System.EventHandler(action.DoBtnQueryClick);
			// BtnRefreshClick is also attached to the grid's RefreshMenuClick below. The toolbar
			// button and the grid menu therefore run the same refresh path.
			this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
			this.btnDetail.Click += new System.EventHandler(action.DoBtnDetailClick);
			this.btnHelp.Click += new System.EventHandler(action.HClick);
			this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
			// edtBtype and edtAtype share DoSelectorSelected, so that handler can only tell them
			// apart through its sender argument.
			this.edtBtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoSelectorSelected);
			this.edtAtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoSelectorSelected);
			this.ddeMode.Change += new System.EventHandler(action.DoDropDownEditChange);
			// OnCellRendering runs for grid cells as they are drawn, so it is called once per
			// rendered cell rather than once per query.
			this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.OnCellRendering);
			// Each call of InitializeAction adds these delegates again. Running it twice would
			// make every handler fire twice per event.
			this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
    }
}

#pragma warning restore 1591
