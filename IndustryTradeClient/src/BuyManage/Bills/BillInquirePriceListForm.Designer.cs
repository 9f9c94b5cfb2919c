namespace IndustryTradeClient.BuyManage.Bills
{
    public class BillInquirePriceListForm : global::Galbenia.Windows.Controls.Form
    {
        internal global::Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnTidy;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal global::Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<global::Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnNew = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnTidy = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnTidy");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<global::Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            global::Galbenia.Windows.Controls.XWNumberColumn __卍grid卍xWNumberColumn1 = this.GetControl<global::Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
            var action = ((IndustryTradeClient.BuyManage.Bills.BillInquirePriceListAction)(this.Action));
            this.btnQueryCond.Click += new System.EventHandler(action.DobtnQueryClick);
            this.btnRefresh.Click += new System.EventHandler(action.btnRefreshClick1);
            this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            this.btnTidy.Click += new System.EventHandler(action.DobtnTidyClick);
            this.btnHelp.Click += new System.EventHandler(action.DClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDoubleClick);
            __卍grid卍xWNumberColumn1.GetDisplayText += new System.EventHandler<global::Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoQtyUpGetText);
        }
    }
}
