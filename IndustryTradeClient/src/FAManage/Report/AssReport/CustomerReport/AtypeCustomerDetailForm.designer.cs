namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport {
    using System;
    using System.Diagnostics;
    using Galbenia.Windows.Controls;
    
    
    public class AtypeCustomerDetailForm : Form {
        
        internal HiddenField queryParams;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnVoucher;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSummary;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Label unaccount;
        
        internal Label accounted;
        
        internal XWSelectorEdit edtAtype;
        
        internal DropDownEdit ddeMode;
        
        internal Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnVoucher = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnVoucher");
            this.btnSummary = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSummary");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.unaccount = this.GetControl<Label>("unaccount");
            this.accounted = this.GetControl<Label>("accounted");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.ddeMode = this.GetControl<DropDownEdit>("ddeMode");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            AtypeCustomerDetailAction action = ((AtypeCustomerDetailAction)(this.Action));
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnVoucher.Click += new System.EventHandler(action.btnVoucher_Click);
            this.btnSummary.Click += new System.EventHandler(action.btnSummary_Click);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            this.edtAtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoSelectorSelected);
            this.ddeMode.Change += new System.EventHandler(action.DoDropDownEditChange);
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(action.OnRowRendering);
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDoubleClick);
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
    }
}
