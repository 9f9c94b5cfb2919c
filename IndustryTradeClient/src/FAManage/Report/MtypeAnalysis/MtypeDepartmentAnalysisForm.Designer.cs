using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis {
    public class MtypeDepartmentAnalysisForm : Form {
        /// <summary>
        /// 打印
        /// </summary>
        internal CMToolPrintButton btnPrint;
        /// <summary>
        /// 输出打印
        /// </summary>
        internal CMReportAction printAction;
        /// <summary>
        /// 查询
        /// </summary>
        internal CMToolButton btnQuery;

        /// <summary>
        /// 刷新
        /// </summary>
        internal CMToolButton btnRefresh;
        /// <summary>
        /// 帮助
        /// </summary>
        internal CMToolButton btnHelp;
        /// <summary>
        /// 关闭
        /// </summary>
        internal CMToolButton btnClose;
        /// <summary>
        /// 科目路径
        /// </summary>
        internal Label lblAtypePath;
        /// <summary>
        /// 查询时间
        /// </summary>
        internal Label lblQueryDate;
        /// <summary>
        /// 主表格
        /// </summary>
        internal CMXWGrid grdMain;

        /// <summary>初始化 MtypeDepartmentAnalysisAction。</summary>
        protected override void InitializeAction() {
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnQuery = GetControl<CMToolButton>("btnQuery");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            lblAtypePath = GetControl<Label>("lblAtypePath");
            lblQueryDate = GetControl<Label>("lblQueryDate");
            grdMain = GetControl<CMXWGrid>("grdMain");
          MtypeDepartmentAnalysisAction activeAction = (MtypeDepartmentAnalysisAction)this.Action;
            btnRefresh.Click += new EventHandler(activeAction.BtnRefreshClick);
            btnClose.Click += new EventHandler(activeAction.DoBtnCloseClick);
           grdMain.RefreshMenuClick+= new EventHandler(activeAction.BtnRefreshClick);
        }
    }
}
