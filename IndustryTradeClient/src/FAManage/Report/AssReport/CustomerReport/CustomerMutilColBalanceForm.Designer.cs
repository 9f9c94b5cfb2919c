namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    using Galbenia.Windows.Controls;

    public partial class CustomerMutilColBalanceForm : Galbenia.Windows.Controls.Form 
    {

        HiddenField queryParams;
        Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnVoucher;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal XWSelectorEdit edtCustomer;
        internal XWSelectorEdit edtAtype;
        Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnVoucher = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnVoucher");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.edtCustomer = this.GetControl<XWSelectorEdit>("edtCustomer");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            CustomerMutilColBalanceAction a = (CustomerMutilColBalanceAction) this.Action;
            this.btnQuery.Click += new System.EventHandler(a.DoBtnQueryClick);
            this.btnRefresh.Click += new System.EventHandler(a.BtnRefreshClick);
            this.btnVoucher.Click += new System.EventHandler(a.btnVoucher_Click);
            this.btnHelp.Click += new System.EventHandler(a.HClick);
            this.btnClose.Click += new System.EventHandler(a.DoBtnCloseClick);
            this.edtCustomer.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(a.DoSelectorSelected);
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(a.OnCellRendering);
            this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(a.OnSelfRowRendering);
            this.grid.RowDoubleClick += new System.EventHandler(a.OnRowDoubleClick);
            this.grid.RefreshMenuClick += new System.EventHandler(a.BtnRefreshClick);
        }
    }
}
