namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
    #region   using

    using System;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using Galbenia.Windows.Controls.Primitives;
    #endregion

    /// <summary>
    /// 分析报表
    /// </summary>
    public class CustomerMtypeAnalysisForm : Form
    {
        #region   field

        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblAtypePath;
        internal Label lblQueryDate;
        internal CMXWGrid grdMain;

        #endregion

        #region   method

        /// <summary>
        /// 界面初始化
        /// </summary>
        protected override void InitializeAction()
        {
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQuery = this.GetControl<CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblAtypePath = this.GetControl<Label>("lblAtypePath");
            this.lblQueryDate = this.GetControl<Label>("lblQueryDate");
            this.grdMain = this.GetControl<CMXWGrid>("grdMain");

            CustomerMtypeAnalysisAction action = (CustomerMtypeAnalysisAction)this.Action;
            this.btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
            this.btnClose.Click += new EventHandler(action.DoBtnCloseClick);
            this.grdMain.RefreshMenuClick += new EventHandler(action.BtnRefreshClick);

        }
        #endregion
    }
}
