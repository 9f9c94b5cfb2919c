/*
 * Wires a purchase report screen to a BuyYearMonthDayAction. Each toolbar button (query
 * conditions, refresh, previous level, bill view, help, close) calls one action method, and form
 * load calls DoLoading. The method writes the menu ID into queryParams after "MenuID:". Under
 * cached queries it gives the grid and the paging tools one shared page size.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// Yearly, monthly and daily purchase report.
    /// </summary>
    public class BuyYearMonthDayForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnPre;
        internal CMToolButton btnCallBill;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lbltitle;
        internal Label lblQueryDate;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            // The cast throws InvalidCastException unless Action is a BuyYearMonthDayAction, the
            // type that owns every handler below.
            var action = (BuyYearMonthDayAction)this.Action;

            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnPre = this.GetControl<CMToolButton>("btnPre");
            // On this screen the bill button goes to OnRowDoubleClick, the handler other reports
            // attach to row double-click. No row double-click is wired here.
            this.btnCallBill = this.GetControl<CMToolButton>("btnCallBill");
            // Help goes to HOnClick here, whereas the neighbouring report forms use HClick, so a
            // shared change to help behaviour may have to be made in both.
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            // lbltitle, lblQueryDate and lblCondition are resolved but receive no events in this
            // method.
            this.lbltitle = this.GetControl<CMTitleLable>("lbltitle");
            this.lblQueryDate = this.GetControl<Label>("lblQueryDate");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");

            //加载窗体
            this.Loaded += new System.EventHandler(action.DoLoading);
            //注册条件查询按钮事件
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            //绑定刷新按钮事件
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);

            //查看单据
            this.btnCallBill.Click += new System.EventHandler(action.OnRowDoubleClick);

            //上一年
            this.btnPre.Click += new System.EventHandler(action.DoBtnPreLevelClick);



//六款公共按钮
            this.btnHelp.Click += new System.EventHandler(action.HOnClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);

            //为查询窗体使用的隐藏域赋值:菜单ID号
            this.queryParams.Value = "MenuID:" + this.ClientParams.MenuID;

            // With QueryAutoUseCache on, GRID_PAGE_SIZE is written both to grid.PageSize and to
            // the paging tools through SetChangePageSize, so the two match. With it off, this
            // method leaves both untouched.
            if (ApplicationSet.QueryAutoUseCache)
            {
                var gridPageSize = SystemConstant.GRID_PAGE_SIZE;
                this.grid.PageSize = gridPageSize;
                this.GridOperation.SetChangePageSize(gridPageSize);
            }
        }
    }
}
