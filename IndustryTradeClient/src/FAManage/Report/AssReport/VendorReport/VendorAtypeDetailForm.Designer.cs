using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport {
    public class VendorAtypeDetailForm : Form {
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
        /// 刷新
        /// </summary>
        internal CMToolButton btnRefresh;
        /// <summary>
        /// 联查凭证
        /// </summary>
        internal CMToolButton btnVoucher;
        /// <summary>
        /// 联查总账
        /// </summary>
        internal CMToolButton btnSummary;
        /// <summary>
        /// 帮助
        /// </summary>
        internal CMToolButton btnHelp;
        /// <summary>
        /// 关闭
        /// </summary>
        internal CMToolButton btnClose;
        /// <summary>
        /// 发生
        /// </summary>
        internal Label unaccount;
        /// <summary>
        /// 科目余额
        /// </summary>
        internal Label accounted;
        /// <summary>
        /// 单位
        /// </summary>
        internal XWSelectorEdit edtBtype;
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

        /// <summary>初始化 VendorAtypeDetailAction。</summary>
        protected override void InitializeAction() {
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnVoucher = GetControl<CMToolButton>("btnVoucher");
            btnSummary = GetControl<CMToolButton>("btnSummary");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            unaccount = GetControl<Label>("unaccount");
            accounted = GetControl<Label>("accounted");
            edtBtype = GetControl<XWSelectorEdit>("edtBtype");
            ddeMode = GetControl<DropDownEdit>("ddeMode");
            lblCondition = GetControl<Label>("lblCondition");
            grid = GetControl<CMXWGrid>("grid");
          VendorAtypeDetailAction activeAction = (VendorAtypeDetailAction)this.Action;
            btnRefresh.Click += new EventHandler(activeAction.BtnRefreshClick);
            btnVoucher.Click += new EventHandler(activeAction.btnVoucher_Click);
            btnSummary.Click += new EventHandler(activeAction.btnSummary_Click);
            btnHelp.Click += new EventHandler(activeAction.HClick);
            btnClose.Click += new EventHandler(activeAction.DoBtnCloseClick);
            edtBtype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(activeAction.DoSelectorSelected);
            ddeMode.Change += new EventHandler(activeAction.DoDropDownEditChange);
           grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(activeAction.OnCellRendering);
           grid.RowRendering+= new EventHandler<DataGridRowRenderingEventArgs>(activeAction.OnRowRendering);
           grid.RowDoubleClick+= new EventHandler(activeAction.OnRowDoubleClick);
           grid.RefreshMenuClick+= new EventHandler(activeAction.BtnRefreshClick);
        }
    }
}
