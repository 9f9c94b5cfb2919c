/*
 * Binds a goods discount total detail report to GoodAgioTotalAction. InitializeAction first looks
 * up every control by name and stores it in its field. It then casts the form's Action and
 * subscribes three groups of events: toolbar clicks for query condition, refresh, cost
 * calculation, btnHelp and close; the filter, locate and refresh events of the grid-operation
 * tools; and the grid's SummaryLoaded event. The print controls, title and condition label are
 * stored but get no handler here.
 */
namespace IndustryTradeClient.SaleManage.Report
{
    using System.Diagnostics;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;


    /// 商品优惠统计明细表
    public class GoodAgioTotalForm : Form
    {

        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton BtnCostCaculate;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lbTitle;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        ///   控件初始化方法
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // All fields are assigned before the subscriptions, which dereference them.
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.BtnCostCaculate = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("BtnCostCaculate");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbTitle");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // This cast throws InvalidCastException if the Action is not a GoodAgioTotalAction.
            // Each += adds a handler, so a second call would double every handler.
            GoodAgioTotalAction action = ((GoodAgioTotalAction)(this.Action));
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
            this.BtnCostCaculate.Click += new System.EventHandler(action.BtnCostCaculateClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            // GridOperation raises its own filter, locate and refresh events, separate from
            // btnRefresh, and each maps to a different action method.
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            // Whenever the grid raises SummaryLoaded, the action's gridOnSummaryLoaded runs.
            this.grid.SummaryLoaded += new System.EventHandler(action.gridOnSummaryLoaded);
        }
    }
}
