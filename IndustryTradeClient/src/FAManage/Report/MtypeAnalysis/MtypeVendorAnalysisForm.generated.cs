/*
 * Binds the toolbar, two labels and the main grid of a vendor analysis report to fields and hands
 * their events to an MtypeVendorAnalysisAction. Only refresh and close get handlers here, so the
 * query, help and print buttons respond through nothing this method attaches.
 */
namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;

    public class MtypeVendorAnalysisForm : Form
    {
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblAtypePath;
        internal Label lblQueryDate;
        internal CMXWGrid grdMain;

        [System.Diagnostics.DebuggerNonUserCode()]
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
            // Any Action other than an MtypeVendorAnalysisAction makes this cast throw before the
            // handlers are wired.
            MtypeVendorAnalysisAction action = ((MtypeVendorAnalysisAction)(this.Action));
            // The refresh button and the grid's refresh menu are attached to the same
            // BtnRefreshClick, so changing that handler changes both paths at once.
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            this.grdMain.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
    }
}
