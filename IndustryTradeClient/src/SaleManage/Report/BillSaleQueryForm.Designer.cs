#pragma warning disable 1591

namespace IndustryTradeClient.SaleManage.Report {
    
    
    /// <summary>
    /// BillSaleQueryForm
    /// </summary>
    public class BillSaleQueryForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnViewBillClick;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAdd;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPauseDelete;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnBackDelete;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnViewBillClick = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnViewBillClick");
            btnAdd = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAdd");
            btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            btnPauseDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPauseDelete");
            btnBackDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnBackDelete");
            btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            BillSaleQueryAction action = (BillSaleQueryAction)this.Action;
            this.Loaded += new System.EventHandler(action.OnFormLoaded);
            this.Loading += new System.EventHandler(action.DoLoading);
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
            this.btnViewBillClick.Click += new System.EventHandler(action.BtnViewBillClick);
            this.btnAdd.Click += new System.EventHandler(action.BtnDoAdd);
            this.btnDelete.Click += new System.EventHandler(action.btnDeleteClick);
            this.btnPauseDelete.Click += new System.EventHandler(action.btnPauseClick);
            this.btnBackDelete.Click += new System.EventHandler(action.btnResumeClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDoubleClick);
        }
    }
}
#pragma warning restore 1591
