/*
 * Sets up a purchase report screen: it resolves the toolbar, condition label, paging tools and
 * grid by name, then routes load, refresh, view, help and close to a BuyExecuteCourseAction. The
 * btnView button and a row double-click share BtnViewBillClick. The method writes "MenuID:" plus
 * the menu ID into queryParams, for example "MenuID:12" for menu 12. When cached queries are on,
 * it also gives the grid and the paging tools the same page size.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System;
namespace IndustryTradeClient.BuyManage.Report
{
    public class BuyExecuteCourseForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnView;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            // The cast throws InvalidCastException unless Action is a BuyExecuteCourseAction.
            var action = (BuyExecuteCourseAction)this.Action;

            // queryParams is resolved here so that the assignment near the end of the method does
            // not dereference null.
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnView = this.GetControl<CMToolButton>("btnView");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");

            //加载窗体
            this.Loaded += new System.EventHandler(action.DoLoading);

            //绑定刷新按钮事件
            this.btnRefresh.Click += new System.EventHandler(action.btnRefresh_Click);
            //查看单据
            this.btnView.Click += new System.EventHandler(action.BtnViewBillClick);

            //表格事件
            this.grid.RowDoubleClick += new System.EventHandler(action.BtnViewBillClick);
            //六款公共按钮
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);

            //为查询窗体使用的隐藏域赋值:菜单ID号
            this.queryParams.Value = "MenuID:" + this.ClientParams.MenuID;

            // When QueryAutoUseCache is false, neither page size is set here, so the grid and the
            // paging tools keep their markup values. When it is true, both take GRID_PAGE_SIZE
            // from one local, which keeps the rows per page and the paging toolbar in agreement.
            if (ApplicationSet.QueryAutoUseCache)
            {
                var gridPageSize = SystemConstant.GRID_PAGE_SIZE;
                this.grid.PageSize = gridPageSize;
                this.GridOperation.SetChangePageSize(gridPageSize);
            }
        }
    }
}
