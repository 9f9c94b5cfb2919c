/*
 * Wires a report window to a QryDraftDlyAction. InitializeAction fills each control field by
 * looking it up under its string name, casts Action to that action type, and then attaches the
 * action's handlers to the load event, the toolbar buttons, the grid tool strip and the grid. It
 * subscribes only Loaded and has no Loading handler. The view button and a row double click both
 * lead to the same action method.
 */
using System;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

using IndustryTradeClient;
using ClientCommonLibrary;
using System.Windows;


namespace IndustryTradeClient.ReportManage.Report
{
    public class QryDraftDlyForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolPrintButton btnPrintAll;
        internal CMReportAction printActionAll;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnView;
        internal CMToolButton btnCopy;
        internal CMToolButton btnDelete;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal DropDownEdit ddlTypes;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        internal CMXWGrid MainGrid;

        /// <summary>
        /// The lookups have to finish before the subscriptions, since += through a field that is
        /// still null throws a NullReferenceException.
        /// </summary>
        protected override void InitializeAction()
        {
            // Lookup keys are literal strings that must match the control names in the layout, so
            // a renamed control needs its string changed here too.
            queryParams = this.GetControl<HiddenField>("queryParams");
            btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            printAction = this.GetControl<CMReportAction>("printAction");
            btnPrintAll = this.GetControl<CMToolPrintButton>("btnPrintAll");
            printActionAll = this.GetControl<CMReportAction>("printActionAll");
            btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            btnView = this.GetControl<CMToolButton>("btnView");
            btnCopy = this.GetControl<CMToolButton>("btnCopy");
            btnDelete = this.GetControl<CMToolButton>("btnDelete");
            btnHelp = this.GetControl<CMToolButton>("btnHelp");
            btnClose = this.GetControl<CMToolButton>("btnClose");
            ddlTypes = this.GetControl<DropDownEdit>("ddlTypes");
            lblCondition = this.GetControl<Label>("lblCondition");
            GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            grid = this.GetControl<CMXWGrid>("grid");
            MainGrid = this.GetControl<CMXWGrid>("MainGrid");

            // With an explicit cast, a mismatched Action type fails here with InvalidCastException
            // rather than at the first click.
            QryDraftDlyAction action = (QryDraftDlyAction)Action;
            this.Loaded += action.DoLoaded; //加载窗体方法

            btnQueryCond.Click += action.BtnQueryConditonClick;//点击查询方法  
            btnRefresh.Click += action.BtnRefreshData;//刷新方法
            // BtnViewBillClick is also attached to grid.RowDoubleClick below, so this one method
            // must fit both event handler types, and any change to it affects both the toolbar
            // button and the double click.
            btnView.Click += action.BtnViewBillClick;
            btnCopy.Click += action.btnCopyClick;
            btnDelete.Click += action.btnDeleClick;
            btnHelp.Click += action.HOnClick;//帮助方法
            btnClose.Click += action.BtnCloseClick;//关闭方法

            // Filter, locate and refresh come from the GridOperation tool strip; its refresh event
            // has a handler of its own, separate from btnRefresh's BtnRefreshData.
            GridOperation.GridFilterClick += action.DoFilterClick;//表格过滤点击方法
            GridOperation.GridLocateClick += action.DoLocateClick;//表格定位方法
            GridOperation.GridRefreshClick += action.DoGridRefresh;//表格刷新方法

            grid.AfterDataBind += action.DoOnAfterDataBind;//表格数据填充方法
            grid.RowDoubleClick += action.BtnViewBillClick;//双击跳转方法
        }
    }
}
