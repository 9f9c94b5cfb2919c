namespace IndustryTradeClient.FAManage.Report
{
    using Galbenia.Windows.Controls;

    public partial class AtypeBalanceForm : Galbenia.Windows.Controls.Form 
    {
      
        Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetail;
        Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnLinkQuery;
        PopupMenu meLinkQuery;
        internal MenuItem miBCtype;
        internal MenuItem miBStype;
        internal MenuItem miMtype;
        internal MenuItem miDtype;
        internal MenuItem miEtype;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnMonth;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblTitle;
        internal DropDownEdit ddeMode;
        internal Label lblMonth;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;

        protected override void InitializeAction()
        {
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnDetail = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetail");
            this.btnLinkQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnLinkQuery");
            this.meLinkQuery = this.GetControl<PopupMenu>("meLinkQuery");
            this.miBCtype = this.GetControl<MenuItem>("miBCtype");
            this.miBStype = this.GetControl<MenuItem>("miBStype");
            this.miMtype = this.GetControl<MenuItem>("miMtype");
            this.miDtype = this.GetControl<MenuItem>("miDtype");
            this.miEtype = this.GetControl<MenuItem>("miEtype");
            this.btnMonth = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnMonth");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lblTitle");
            this.ddeMode = this.GetControl<DropDownEdit>("ddeMode");
            this.lblMonth = this.GetControl<Label>("lblMonth");
            this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
           AtypeBalanceAction a = (AtypeBalanceAction) this.Action;
           this.btnQuery.Click += new System.EventHandler(a.btnQuery_Click);
           this.btnRefresh.Click += new System.EventHandler(a.DoBtnRefreshClick);
           this.btnDetail.Click += new System.EventHandler(a.btnDetail_Click);
            this.miBCtype.Click += new System.EventHandler(a.DoLinkQueryBCtype);
            this.miBStype.Click += new System.EventHandler(a.DoLinkQueryBStype);
            this.miMtype.Click += new System.EventHandler(a.DoLinkQueryMtype);
            this.miDtype.Click += new System.EventHandler(a.DoLinkQueryDtype);
            this.miEtype.Click += new System.EventHandler(a.DoLinkQueryEtype);
           this.btnMonth.Click += new System.EventHandler(a.btnMonth_Click);
           this.btnHelp.Click += new System.EventHandler(a.btnHelpClick);
           this.btnClose.Click += new System.EventHandler(a.DoBtnCloseClick);
           this.ddeMode.Change += new System.EventHandler(a.ddeMode_Change);
           this.MainGrid.RowDoubleClick += new System.EventHandler(a.MainGrid_RowDoubleClick);
           this.MainGrid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(a.MainGrid_CellRendering);
           this.MainGrid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(a.ManGird_RowRendering);
           this.MainGrid.SelectionChanged += new System.EventHandler(a.OnRowSelectionChanged);
        }
    }
}
