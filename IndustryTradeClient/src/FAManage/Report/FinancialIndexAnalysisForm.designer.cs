using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report
{
    public class FinancialIndexAnalysisForm : Form
    {
        #region from initialize

        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnSet;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMXWGrid grid;

        /// <summary>
        /// UI初始化
        /// </summary>
        protected override void InitializeAction()
        {
            this.btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = GetControl<CMReportAction>("printAction");
            this.btnQuery = GetControl<CMToolButton>("btnQuery");
            this.btnSet = GetControl<CMToolButton>("btnSet");
            this.btnClose = GetControl<CMToolButton>("btnClose");
            this.lblCondition = GetControl<Label>("lblCondition");
            this.grid = GetControl<CMXWGrid>("grid");

            //事件触发
            FinancialIndexAnalysisAction action = this.Action as FinancialIndexAnalysisAction;
            this.Closing += action.FormClosing;
            this.btnQuery.Click += action.btnQueryClick;
            this.btnSet.Click += action.btnSetClick;
            this.btnClose.Click += action.DoBtnCloseClick;
            this.grid.AfterReset += action.gridAfterReset;
        }
        #endregion
    }
}
