/*
 * Wires a sale detail report window to a BillSaleDetailAction. Controls are fetched by name into
 * fields, Action is cast to that type, and its methods are attached to the load events, toolbar
 * buttons, grid tool strip and grid events, including the grid's SummaryLoaded.
 */
using System;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

using IndustryTradeClient;
using ClientCommonLibrary;
using Galbenia.Windows.Controls.Primitives;
using System.Windows;
namespace IndustryTradeClient.SaleManage.Report
{
    public class BillSaleDetailForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnViewBillClick;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        /// <summary>
        /// The lookups come before the subscriptions because += through a field that is still null
        /// throws a NullReferenceException, and the cast throws InvalidCastException if Action has
        /// another type.
        /// </summary>
        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnQueryCond = GetControl<CMToolButton>("btnQueryCond");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            // The button's field and lookup string are btnViewBillClick, while its handler is the
            // action's BtnViewBillClick. The grid's double click goes to DoRowDoubleClick instead,
            // so the button and the row route run different methods.
            btnViewBillClick = GetControl<CMToolButton>("btnViewBillClick");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            lblCondition = GetControl<Label>("lblCondition");
            GridOperation = GetControl<CMGridOperationTools>("GridOperation");
            grid = GetControl<CMXWGrid>("grid");

            BillSaleDetailAction action = (BillSaleDetailAction)Action;

            this.Loaded += action.OnFormLoaded;
            this.Loading += action.DoLoading; //加载窗体方法

            btnQueryCond.Click += action.BtnQueryConditonClick;//点击查询方法  
            btnRefresh.Click += action.BtnRefreshData;//刷新方法
            btnViewBillClick.Click += action.BtnViewBillClick;//转查看方法 点击跳转到相应的单据
            btnHelp.Click += action.HClick;//帮助方法
            btnClose.Click += action.BtnCloseClick;//关闭方法

            GridOperation.GridFilterClick += action.DoFilterClick;//表格过滤点击方法
            GridOperation.GridLocateClick += action.DoLocateClick;//表格定位方法
            GridOperation.GridRefreshClick += action.DoGridRefresh;//表格刷新方法

            grid.AfterDataBind += action.DoAfterDataBind;//表格数据填充方法
            grid.RowDoubleClick += action.DoRowDoubleClick;//双击跳转方法
            // SummaryLoaded is handled by OnSummaryLoaded, separate from the AfterDataBind handler
            // above.
            grid.SummaryLoaded += action.OnSummaryLoaded;
        }
    }

}
