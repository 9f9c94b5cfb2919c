/*
 * Wires a receivables report screen to a DelayAccountReceivableAction. Controls are resolved by
 * name first. Then form load, query condition, refresh, bill view, alarm cancel, print, help,
 * close and row double-click are routed to the action. The toolbar view button calls
 * BtnViewBillClick, while a row double-click calls OnRowDoubleClick, so the two paths run
 * different code. Page size comes from DEF_PAGESIZE once the grid loads.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.CAManage.Report
{
    public class DelayAccountReceivableForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnCallBill;
        internal CMToolButton btnCancelAlarm;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CheckBox cbkDuizhang;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        #region 初始化控件和事件
        protected override void InitializeAction()
        {
            // The cast throws InvalidCastException unless Action is a
            // DelayAccountReceivableAction, the type that owns every handler below.
            var action = (DelayAccountReceivableAction)this.Action;

            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            // cbkDuizhang is resolved between btnRefresh and btnCallBill, but no handler is
            // attached to it in this method.
            this.cbkDuizhang = this.GetControl<CheckBox>("cbkDuizhang");
            this.btnCallBill = this.GetControl<CMToolButton>("btnCallBill");
            this.btnCancelAlarm = this.GetControl<CMToolButton>("btnCancelAlarm");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");

            //加载窗体
            this.Loaded += new EventHandler(action.DoFormLoaded);
            //注册条件查询按钮事件
            this.btnQueryCond.Click += new EventHandler(action.BtnQueryConditonClick);
            //绑定刷新按钮事件
            this.btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
            //查看单据
            this.btnCallBill.Click += new EventHandler(action.BtnViewBillClick);
            //撤销已记录逾期提醒
            this.btnCancelAlarm.Click += new EventHandler(action.BtnCancelAlarmClick);
            //打印
            this.btnPrint.Click += new EventHandler(action.DoFormPrint);
            //帮助
            this.btnHelp.Click += new EventHandler(action.HClick);
            //关闭
            this.btnClose.Click += new EventHandler(action.BtnCloseClick);
            //表格事件
            this.grid.RowDoubleClick += new EventHandler(action.OnRowDoubleClick);

            //为查询窗体使用的隐藏域赋值:菜单ID号
            this.queryParams.Value = "MenuID:" + this.ClientParams.MenuID;

            // Page size is set inside the grid's Loaded handler, unconditionally and not at
            // initialization. ChangePageSize is copied from grid.PageSize after that assignment,
            // so the paging tools always match what the grid holds at that point.
            this.grid.Loaded += (s, e) =>
            {
                grid.PageSize = SystemConstant.DEF_PAGESIZE;
                this.GridOperation.ChangePageSize = grid.PageSize;
            };
        }
        #endregion
    }
}
