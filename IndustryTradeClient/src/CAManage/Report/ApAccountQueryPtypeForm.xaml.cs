/*
 * Wires a report screen to an ApAccountQueryPtypeAction. It resolves the toolbar, the cbShowOver
 * check box, the condition label, the paging tools and the grid. It then routes load, query
 * condition, refresh, bill view, print, help, close and row double-click to the action. The view
 * button and a row double-click share BtnViewClick. Page size comes from DEF_PAGESIZE when the
 * grid loads, with no cache switch involved.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Windows.Browser;

namespace IndustryTradeClient.CAManage.Report
{
    public class ApAccountQueryPtypeForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefrensh;
        internal CMToolButton btnCallBill;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lbTitle;
        internal CheckBox cbShowOver;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        #region 初始化控件和事件
        protected override void InitializeAction()
        {
            // The cast throws InvalidCastException unless Action is an ApAccountQueryPtypeAction.
            var action = (ApAccountQueryPtypeAction)this.Action;

            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            this.btnRefrensh = this.GetControl<CMToolButton>("btnRefrensh");
            this.btnCallBill = this.GetControl<CMToolButton>("btnCallBill");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lbTitle = this.GetControl<CMTitleLable>("lbTitle");
            // cbShowOver is resolved, but no event is attached to it in this method.
            this.cbShowOver = this.GetControl<CheckBox>("cbShowOver");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");

            //加载窗体
            this.Loaded += new EventHandler(action.DoLoading);
            //注册条件查询按钮事件
            this.btnQueryCond.Click += new EventHandler(action.BtnQueryConditonClick);
            //绑定刷新按钮事件
            this.btnRefrensh.Click += new EventHandler(action.BtnRefreshClick);
            //查看单据
            this.btnCallBill.Click += new EventHandler(action.BtnViewClick);
            //打印
            this.btnPrint.Click += new EventHandler(action.DoFormPrint);
            //帮助
            this.btnHelp.Click += new EventHandler(action.HClick);
            //关闭
            this.btnClose.Click += new EventHandler(action.BtnCloseClick);
            //表格事件
            this.grid.RowDoubleClick += new EventHandler(action.BtnViewClick);

            //为查询窗体使用的隐藏域赋值:菜单ID号
            this.queryParams.Value = "MenuID:" + this.ClientParams.MenuID;

            // Page size is applied whenever the grid raises Loaded rather than during
            // InitializeAction, and regardless of ApplicationSet.QueryAutoUseCache. ChangePageSize
            // is then read back from grid.PageSize, so the paging tools show whatever value the
            // grid ended up with.
            this.grid.Loaded += (s, e) =>
            {
                grid.PageSize = SystemConstant.DEF_PAGESIZE;
                this.GridOperation.ChangePageSize = grid.PageSize;
            };
        }
        #endregion
    }
}
