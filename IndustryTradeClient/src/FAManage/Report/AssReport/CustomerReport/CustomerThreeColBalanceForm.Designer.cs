using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport {
    public class CustomerThreeColBalanceForm : Form {
        /// <summary>
        /// 隐藏域，用于承载参数
        /// </summary>
        internal HiddenField queryParams;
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
        /// 联查明细账
        /// </summary>
        internal CMToolButton btnDetail;
        /// <summary>
        /// 帮助
        /// </summary>
        internal CMToolButton btnHelp;
        /// <summary>
        /// 关闭
        /// </summary>
        internal CMToolButton btnClose;
        /// <summary>
        /// 单位
        /// </summary>
        internal XWSelectorEdit edtBtype;
        /// <summary>
        /// 科目
        /// </summary>
        internal XWSelectorEdit edtAtype;
        /// <summary>
        /// 下拉框（显示类型）
        /// </summary>
        internal DropDownEdit ddeMode;
        /// <summary>
        /// 查询条件
        /// </summary>
        internal Label lblCondition;
        /// <summary>
        /// 主表格
        /// </summary>
        internal CMXWGrid grid;

        /// <summary>初始化 CustomerThreeColBalanceAction。</summary>
        protected override void InitializeAction() {
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnQuery = GetControl<CMToolButton>("btnQuery");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnDetail = GetControl<CMToolButton>("btnDetail");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            edtBtype = GetControl<XWSelectorEdit>("edtBtype");
            edtAtype = GetControl<XWSelectorEdit>("edtAtype");
            ddeMode = GetControl<DropDownEdit>("ddeMode");
            lblCondition = GetControl<Label>("lblCondition");
            grid = GetControl<CMXWGrid>("grid");
          CustomerThreeColBalanceAction activeAction = (CustomerThreeColBalanceAction)this.Action;
            btnQuery.Click += new EventHandler(activeAction.DoBtnQueryClick);
            btnRefresh.Click += new EventHandler(activeAction.BtnRefreshClick);
            btnDetail.Click += new EventHandler(activeAction.DoBtnDetailClick);
            btnHelp.Click += new EventHandler(activeAction.HClick);
            btnClose.Click += new EventHandler(activeAction.DoBtnCloseClick);
            edtBtype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(activeAction.DoSelectorSelected);
            edtAtype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(activeAction.DoSelectorSelected);
            ddeMode.Change += new EventHandler(activeAction.DoDropDownEditChange);
           grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(activeAction.OnCellRendering);
           grid.RefreshMenuClick+= new EventHandler(activeAction.BtnRefreshClick);
        }
    }
}
