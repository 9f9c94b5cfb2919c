/*
 * Connects a report screen's toolbar, grid tools and grid to a BuyQualityInspectionGatherBAction.
 * InitializeAction fills each internal field by fetching the control with the same string name,
 * then casts Action to that action type and subscribes its handlers. The fetches must run first,
 * because every subscription reads a field they set. queryParams, title, lblCondition, btnPrint
 * and printAction are only fetched, with no event attached in this method.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// The fields are internal and so reachable elsewhere in the assembly. Nothing else here
    /// assigns them, so they stay null until InitializeAction runs.
    /// </summary>
    public class BuyQualityInspectionGatherBForm : Form
    {
        /// <summary>
        /// 查询参数
        /// </summary>
        internal HiddenField queryParams;
        /// <summary>
        /// 打印按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        /// <summary>
        /// 打印报表功能定义
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        /// <summary>
        /// 条件按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        /// <summary>
        /// 刷新按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        /// <summary>
        /// 明细按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetail;
        /// <summary>
        /// 帮助按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        /// <summary>
        /// 关闭按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        /// <summary>
        /// title
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable title;
        /// <summary>
        /// 查询条件
        /// </summary>
        internal Label lblCondition;
        /// <summary>
        /// 网格工具栏
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        /// <summary>
        /// 网格
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        /// <summary>
        /// DebuggerNonUserCode makes the debugger treat this method as non-user code, so with Just
        /// My Code on, stepping passes over it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnDetail = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetail");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.title = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("title");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The explicit cast throws InvalidCastException if Action is not a
            // BuyQualityInspectionGatherBAction. Every subscription below targets this one
            // instance.
            BuyQualityInspectionGatherBAction action = ((BuyQualityInspectionGatherBAction)(this.Action));
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            // No grid RefreshMenuClick is wired on this form. The refresh routes are btnRefresh to
            // BtnRefresh and GridOperation's refresh to DoGridRefresh, which are two different
            // handlers.
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefresh);
            this.btnDetail.Click += new System.EventHandler(action.BtnDetail);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            // RowDoubleClick is the only grid event handled here. Because handlers are added with
            // += and never removed, a repeated call to InitializeAction would attach every handler
            // a second time.
            this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDoubleClick);
        }
    }
}
