namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport {
    using System;
    using System.Diagnostics;
    using Galbenia.Windows.Controls;
    
    
    public class DepartmentThreeColBalanceForm : Form {
        
        internal HiddenField queryParams;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetail;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal DropDownEdit ddeMode;
        
        internal XWSelectorEdit edtDtype;
        
        internal XWSelectorEdit edtAtype;
        
        internal Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnDetail = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetail");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.ddeMode = this.GetControl<DropDownEdit>("ddeMode");
            this.edtDtype = this.GetControl<XWSelectorEdit>("edtDtype");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            DepartmentThreeColBalanceAction action = ((DepartmentThreeColBalanceAction)(this.Action));
            this.btnQuery.Click += new System.EventHandler(action.DoBtnQueryClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnDetail.Click += new System.EventHandler(action.DoBtnDetailClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            this.ddeMode.Change += new System.EventHandler(action.DoDropDownEditChange);
            this.edtDtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoSelectorSelected);
            this.edtAtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoSelectorSelected);
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
    }
}
