/*
 * Wires a purchase report screen that has a detail view, a list view and a previous-level step to
 * a StockOpenMentPostAction. Controls are resolved by name first. Then form load, query condition,
 * refresh, detail, list, previous level, row double-click, help and close are routed to action
 * methods. A drop-down selection controls whether the previous-level button is shown, handled
 * inline without calling the action. As in the other reports, the menu ID goes into queryParams,
 * and under cached queries the grid and the paging tools share one page size.
 */
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Report
{
    public class StockOpenMentPostForm : Form
    {
        internal HiddenField hf;
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnPreLevel;
        internal CMToolButton btnDetailView;
        internal CMToolButton btnListView;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lbltitle;
        internal DropDownEdit ddlSelection;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            // The cast throws InvalidCastException unless Action is a StockOpenMentPostAction.
            var action = (StockOpenMentPostAction)this.Action;

            this.hf = this.GetControl<HiddenField>("hf");
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            this.btnPreLevel = this.GetControl<CMToolButton>("btnPreLevel");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lbltitle = this.GetControl<CMTitleLable>("lbltitle");
            this.ddlSelection = this.GetControl<DropDownEdit>("ddlSelection");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // btnDetailView and btnListView are resolved last among the lookups, but still before
            // their Click subscriptions below, and that is the only order that matters.
            this.btnDetailView = this.GetControl<CMToolButton>("btnDetailView");
            this.btnListView = this.GetControl<CMToolButton>("btnListView");

            //加载窗体
            this.Loaded += new System.EventHandler(action.OnFormLoaded);
            //注册条件查询按钮事件
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            //绑定刷新按钮事件
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);

            //查看单据
            this.btnDetailView.Click += new System.EventHandler(action.btnDetailViewClick);
            this.btnListView.Click += new System.EventHandler(action.DoViewList);
            this.btnPreLevel.Click += new System.EventHandler(action.DoBtnPreLevelClick);

            // The handler reads the selected item as a ListItem and lets its Id set btnPreLevel's
            // visibility. Id 1 collapses the button so it takes no layout space, and Id 2 shows
            // it; any other Id leaves the visibility as it was. For example, choosing Id 1 and
            // then Id 2 hides the button and then shows it again. Until the first change, the
            // button keeps its markup state.
            this.ddlSelection.SelectedItemChanged += (s, e) =>
            {
                var item = this.ddlSelection.SelectedItem as ListItem;

                switch (item.Id) 
                {
                    case 1:
                        this.btnPreLevel.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case 2:
                        this.btnPreLevel.Visibility = System.Windows.Visibility.Visible;
                        break;
                }
            };

            // Double-clicking a row goes to DoRowDblClick, not to the detail or list handlers.
            this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDblClick);
            //六款公共按钮
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);

            //为查询窗体使用的隐藏域赋值:菜单ID号
            this.queryParams.Value = "MenuID:" + this.ClientParams.MenuID;

            // Only when QueryAutoUseCache is true do the grid and the paging tools both receive
            // GRID_PAGE_SIZE from the same local; otherwise their page sizes are not set here.
            if (ApplicationSet.QueryAutoUseCache)
            {
                var gridPageSize = SystemConstant.GRID_PAGE_SIZE;
                this.grid.PageSize = gridPageSize;
                this.GridOperation.SetChangePageSize(gridPageSize);
            }
        }
    }
}
