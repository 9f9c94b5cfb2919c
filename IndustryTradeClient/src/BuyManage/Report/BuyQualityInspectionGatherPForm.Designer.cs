namespace IndustryTradeClient.BuyManage.Report
{
    using Galbenia.Windows.Controls;

    public partial class BuyQualityInspectionGatherPForm : Galbenia.Windows.Controls.Form 
    {

        HiddenField queryParams;
        Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetail;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        Grasp.IndustryTrade.Controls.CMControls.CMTitleLable title;
        Label lblCondition;
        Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnDetail = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetail");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.title = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("title");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            BuyQualityInspectionGatherPAction a = (BuyQualityInspectionGatherPAction) this.Action;
            this.btnQueryCond.Click += new System.EventHandler(a.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(a.BtnRefresh);
            this.btnDetail.Click += new System.EventHandler(a.BtnDetail);
            this.btnHelp.Click += new System.EventHandler(a.HClick);
            this.btnClose.Click += new System.EventHandler(a.BtnCloseClick);
            this.GridOperation.GridFilterClick += new System.EventHandler(a.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(a.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(a.DoGridRefresh);
            this.grid.RowDoubleClick += new System.EventHandler(a.DoRowDoubleClick);
        }
    }
}
