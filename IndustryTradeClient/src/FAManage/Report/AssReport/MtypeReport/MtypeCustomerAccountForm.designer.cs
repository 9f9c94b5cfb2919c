using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeCustomerAccountForm : Form
    {
        #region form initialize

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnAccountDetail;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblTitle;
        internal DropDownEdit edtViewType;
        internal DropDownEdit edtQueryType;
        internal XWSelectorEdit edtAtype;
        internal Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid mainGrid;

        /// <summary>
        /// UI初始化
        /// </summary>
        protected override void InitializeAction()
        {
            this.btnPrint = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.gbtnQuery = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnQuery");
            this.btnRefresh = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.gbtnAccountDetail = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnAccountDetail");
            this.gbtnHelp = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnHelp");
            this.gbtnClose = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnClose");
            this.lblTitle = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lblTitle");
            this.edtViewType = GetControl<DropDownEdit>("edtViewType");
            this.edtQueryType = GetControl<DropDownEdit>("edtQueryType");
            this.edtAtype = GetControl<XWSelectorEdit>("edtAtype");
            this.lblCondition = GetControl<Label>("lblCondition");
            this.mainGrid = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("mainGrid");

            //事件触发
            var action = this.Action as MtypeCustomerAccountAction;
            this.gbtnQuery.Click += action.BtnQuery_Click;
            this.btnRefresh.Click += action.BtnRefreshClick;
            this.gbtnAccountDetail.Click += action.BtnAccountDetail_Click;
            this.mainGrid.RefreshMenuClick += action.BtnRefreshClick;
        }

        #endregion
    }
}
