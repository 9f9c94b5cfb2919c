/*
 * Connects the bill statistics report's toolbar, grid tools and grid to GatherBillTypeAction.
 * Controls are fetched by markup name into internal fields, then the form's Loading event and each
 * button and grid event are routed to its own action method, with the query parameters kept in a
 * hidden field on the form.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.ReportManage.Report
{
    /// <summary>
    /// Binds the bill statistics report's named controls to GatherBillTypeAction.
    /// </summary>
    public class GatherBillTypeForm : Form
    {
		internal HiddenField queryParams;
		/// <summary>
		/// btnPrint and printAction are looked up but get no handler in this method.
		/// </summary>
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQueryCond;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnPreLevel;
		internal CMToolButton btnListView;
		internal CMToolButton btnDetailView;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal Label lblCondition;
		internal CMGridOperationTools GridOperation;
		internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnQueryCond = GetControl<CMToolButton>("btnQueryCond");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnPreLevel = GetControl<CMToolButton>("btnPreLevel");
            btnListView = GetControl<CMToolButton>("btnListView");
            btnDetailView = GetControl<CMToolButton>("btnDetailView");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            lblCondition = GetControl<Label>("lblCondition");
            GridOperation = GetControl<CMGridOperationTools>("GridOperation");
            grid = GetControl<CMXWGrid>("grid");

            // The cast comes before every subscription, so a form bound to another action type
            // throws InvalidCastException here and no event gets wired.
            GatherBillTypeAction action = (GatherBillTypeAction)Action;
            this.Loading += action.DoLoading; //加载窗体方法
            btnQueryCond.Click += action.BtnQueryConditonClick;//点击查询方法
            btnRefresh.Click += action.BtnRefreshData;//刷新方法
            btnPreLevel.Click += action.DoBtnPreLevelClick;//返回上层方法
            btnListView.Click += action.BtnListViewClick;//转到联查方法
            btnDetailView.Click += action.BtnDetailView;//转到查看方法
            btnHelp.Click += action.HOnClick;//帮助方法
            btnClose.Click += action.BtnCloseClick;//关闭方法
            GridOperation.GridFilterClick += action.DoFilterClick;//表格过滤点击方法
            GridOperation.GridLocateClick += action.DoLocateClick;//表格定位方法
            // The grid tool's refresh and the toolbar refresh go to different methods,
            // DoGridRefresh and BtnRefreshData, so a change to one does not reach the other.
            GridOperation.GridRefreshClick += action.DoGridRefresh;//表格刷新方法
            grid.AfterDataBind += action.OnAfterDataBind1;//表格数据填充方法
            grid.RowDoubleClick += action.DoRowDblClick;//双击跳转方法
        }
    }
}
