/*
 * Binds the sales-order tracking form's toolbar, tree, tab pages and three grids, then wires them
 * to SaleOrderFollowAction. InitializeAction assigns every field by layout name before casting
 * this.Action and attaching handlers, so each handler runs only after all fields are set. The
 * tree, the main grid and the two detail grids each report clicks and rendering to their own
 * handlers, and the detail grids also report when data binding finishes.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
namespace IndustryTradeClient.SaleManage.Report
{
	/// <summary>
	/// 销售订单跟踪主窗体
	/// </summary>
	public class SaleOrderFollowForm : Form
	{
#region 组件初始化定义

        /// <summary>
        /// 查询条件HiddenField
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        /// <summary>
        /// 打印按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        /// <summary>
        /// 打印按钮的打开打印选项界面的meta
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        /// <summary>
        /// 查询按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Galbenia.Windows.Controls.Label lblname;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        /// <summary>
        /// 树视图
        /// </summary>
        internal Galbenia.Windows.Controls.TreeView tvParRec;
        /// <summary>
        /// pgMain, sale and bills are fetched but get no handler in this class.
        /// </summary>
        internal Galbenia.Windows.Controls.PageControl pgMain;
        internal Galbenia.Windows.Controls.TabPage sale;
        /// <summary>
        /// 包含了执行进度查看相关的按钮和控件
        /// </summary>
        internal Galbenia.Windows.Controls.VBlock vExec;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal Galbenia.Windows.Controls.TabPage bills;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid detailGrid1;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid detailGrid2;
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            // btnPrint and printAction are fetched but get no handler in this method.
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.lblname = this.GetControl<Galbenia.Windows.Controls.Label>("lblname");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.tvParRec = this.GetControl<Galbenia.Windows.Controls.TreeView>("tvParRec");
            this.pgMain = this.GetControl<Galbenia.Windows.Controls.PageControl>("pgMain");
            this.sale = this.GetControl<Galbenia.Windows.Controls.TabPage>("sale");
            this.vExec = this.GetControl<Galbenia.Windows.Controls.VBlock>("vExec");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            this.bills = this.GetControl<Galbenia.Windows.Controls.TabPage>("bills");
            this.detailGrid1 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("detailGrid1");
            this.detailGrid2 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("detailGrid2");
            // Throws InvalidCastException unless this.Action is a SaleOrderFollowAction.
            SaleOrderFollowAction xAction = (SaleOrderFollowAction)this.Action;
            //事件的定义
            this.btnQuery.Click += xAction.BtnQueryConditonClick;
            // There are three separate refresh paths: btnRefresh goes to BtnRefreshData, the grid
            // tools' refresh goes to DoGridRefresh, and detailGrid2's refresh menu goes to
            // btnRefreshClick2.
            this.btnRefresh.Click += xAction.BtnRefreshData;
            this.btnHelp.Click += xAction.HOnClick;
            this.btnClose.Click += xAction.BtnCloseClick;
            // The grid tools' filter and locate commands each go to their own handler.
            this.GridOperation.GridFilterClick += xAction.DoFilterClick;
            this.GridOperation.GridLocateClick += xAction.DoLocateClick;
            this.GridOperation.GridRefreshClick += xAction.DoGridRefresh;
            // The tree gets handlers for Loaded, per-node rendering and selection changes. Its
            // selection handler is distinct from detailGrid1's.
            this.tvParRec.Loaded += xAction.DoTreeLoaded;
            this.tvParRec.TreeNodeRendering += xAction.TVTreeNodeRendering;
            this.tvParRec.SelectionChanged += xAction.TVSelectionChanged;
            // Handler suffixes do not follow grid numbers. Clicks on grid go to OnCellClick2, on
            // detailGrid1 to OnCellClick, and on detailGrid2 to OnCellClick1. Rendering goes to
            // OnCellRendering, OnCellRendering1 and OnCellRendering2 in grid order.
            this.grid.CellClick += xAction.OnCellClick2;
            this.grid.CellRendering += xAction.OnCellRendering;
            this.detailGrid1.CellClick += xAction.OnCellClick;
            this.detailGrid1.CellRendering += xAction.OnCellRendering1;
            // Both detail grids have an AfterDataBind handler, but only detailGrid1 reports
            // SelectionChanged.
            this.detailGrid1.AfterDataBind += xAction.DoDetailGrid1AfterDataBind;
            this.detailGrid1.SelectionChanged += xAction.DoDetailGrid1SelectionChanged;
            this.detailGrid2.CellClick += xAction.OnCellClick1;
            this.detailGrid2.CellRendering += xAction.OnCellRendering2;
            this.detailGrid2.AfterDataBind += xAction.DoDetailGrid2AfterDataBind;
            this.detailGrid2.RefreshMenuClick += xAction.btnRefreshClick2;
        }
#endregion
    }

}
