using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeVendorDetailForm : Form
    {
        #region form initialize

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnViewVoucher;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnSummery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblTitle;
        internal DropDownEdit edtViewType;
        internal DropDownEdit edtQueryType;
        internal XWSelectorEdit edtAtype;
        internal Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid mainGrid;
        protected override void InitializeAction()
        {
            this.btnPrint = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.gbtnViewVoucher = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnViewVoucher");
            this.gbtnSummery = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnSummery");
            this.gbtnHelp = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnHelp");
            this.gbtnClose = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnClose");
            this.lblTitle = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lblTitle");
            this.edtViewType = GetControl<DropDownEdit>("edtViewType");
            this.edtQueryType = GetControl<DropDownEdit>("edtQueryType");
            this.edtAtype = GetControl<XWSelectorEdit>("edtAtype");
            this.lblCondition = GetControl<Label>("lblCondition");
            this.mainGrid = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("mainGrid");

            MtypeVendorDetailAction action = this.Action as MtypeVendorDetailAction;
            this.btnRefresh.Click += action.BtnRefreshClick;
            this.mainGrid.RefreshMenuClick += action.BtnRefreshClick;
        }
        #endregion
    }
}
