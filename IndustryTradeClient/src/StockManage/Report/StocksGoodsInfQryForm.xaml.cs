/*
 * Fills the stock goods query form's fields by name and subscribes a checkbox, a tree, the grid
 * toolbar and two grids to methods of the form's Action cast to StocksGoodsInfQryAction. The two
 * grids share most of their handlers, so one action method can be entered from either grid. They
 * differ in two ways: only grid gets data-context and sort handlers, and only grid2 reports cell
 * edits. Every field is assigned before its events are subscribed, since += on a null field
 * throws. Two popup menus, one per grid name, are set up last.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Report
{
	/// <summary>
	/// Binds the stock goods query form, which has two grids and a tree, to the
	/// StocksGoodsInfQryAction handlers.
	/// </summary>
	public class StocksGoodsInfQryForm : Galbenia.Windows.Controls.Form
	{   
        /// <summary>
        /// Control references, each null until InitializeAction assigns it from GetControl.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolBar toolBar;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable frmTitle;
        internal Galbenia.Windows.Controls.CheckBox chkGroupByGoods;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        /// <summary>
        /// The tree's node clicks are routed to TVSelectChanged.
        /// </summary>
        internal Galbenia.Windows.Controls.TreeView tvParRec;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        /// <summary>
        /// A second grid whose events mostly go to the same handlers as grid.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid2;
	    
        /// <summary>
        /// If Action is not a StocksGoodsInfQryAction, the as cast yields null, and the first
        /// delegate built from it throws NullReferenceException.
        /// </summary>
        protected override void InitializeAction()
		{
            #region 添加事件
            queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            toolBar = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolBar>("toolBar");
            btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnQueryCond = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnPreLevel = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPreLevel");
            btnDetailView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetailView");
            btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            btnListView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnListView");
            frmTitle = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("frmTitle");
            chkGroupByGoods = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkGroupByGoods");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            tvParRec = base.GetControl<Galbenia.Windows.Controls.TreeView>("tvParRec");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            grid2 = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid2");
            // btnPreLevel, btnDetailView and toolBar are looked up but given no handlers here.
            btnQueryCond.Click += new System.EventHandler((this.Action as StocksGoodsInfQryAction).BtnQueryConditonClick);
            btnRefresh.Click += new System.EventHandler((this.Action as StocksGoodsInfQryAction).BtnRefreshClick);
            // List view runs BtnListviewClick, while a double-click on either grid runs
            // DoRowDblClick.
            btnListView.Click += new System.EventHandler((this.Action as StocksGoodsInfQryAction).BtnListviewClick);
            btnHelp.Click += new System.EventHandler((this.Action as StocksGoodsInfQryAction).HClick);
            btnClose.Click += new System.EventHandler((this.Action as StocksGoodsInfQryAction).BtnCloseClick);
            // The group-by-goods checkbox uses CheckedChange, so one handler sees both checking
            // and unchecking.
            chkGroupByGoods.CheckedChange += new System.EventHandler((this.Action as StocksGoodsInfQryAction).DoClickChkBox);
            // The grid toolbar is a single control bound once rather than per grid. Nothing in
            // this wiring ties it to grid or grid2.
            GridOperation.GridFilterClick += new System.EventHandler((this.Action as StocksGoodsInfQryAction).DoFilterClick);
            GridOperation.GridLocateClick += new System.EventHandler((this.Action as StocksGoodsInfQryAction).DoLocateClick);
            GridOperation.GridRefreshClick += new System.EventHandler((this.Action as StocksGoodsInfQryAction).DoGridRefresh);
            // Clicking a tree node runs OnSubTreeNodeClick, which works with the grids below.
            tvParRec.TreeNodeClick += new System.EventHandler((this.Action as StocksGoodsInfQryAction).TVSelectChanged);
            // grid's selection, double-click and row-number handlers are the same methods that
            // grid2 uses below.
            grid.SelectionChanged += new System.EventHandler((this.Action as StocksGoodsInfQryAction).OnGridSelectionChanged);
            grid.RowDoubleClick += new System.EventHandler((this.Action as StocksGoodsInfQryAction).DoRowDblClick);
            grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>((this.Action as StocksGoodsInfQryAction).DoGetRowNo);
            // OnQueryDataContext and OnSortChanged must match the delegate types that DataGrid and
            // XWGrid declare, rather than EventHandler.
            grid.QueryDataContext += new Galbenia.Windows.Controls.DataGrid.QueryDataContextEventHandler((this.Action as StocksGoodsInfQryAction).OnQueryDataContext);
            grid.SortChanged += new Galbenia.Windows.Controls.XWGrid.SortChangedEventHandler((this.Action as StocksGoodsInfQryAction).OnSortChanged);
            // Both grids share the SelectionChanged, RowDoubleClick and GetRowNo handlers, so each
            // handler must tell from its sender which grid fired.
            grid2.SelectionChanged += new System.EventHandler((this.Action as StocksGoodsInfQryAction).OnGridSelectionChanged);
            // DoRowDblClick also serves grid, so changing it alters double-click behaviour on both
            // grids.
            grid2.RowDoubleClick += new System.EventHandler((this.Action as StocksGoodsInfQryAction).DoRowDblClick);
            // Only grid2 reports cell edits. Only grid gets the data context and sort handlers.
            grid2.CellValueChanged += new System.EventHandler<Galbenia.Windows.Controls.CellValueChangedEventArgs>((this.Action as StocksGoodsInfQryAction).OnGrid2CellValueChange);
            // DoGetRowNo numbers rows for both grids and receives DataGridGetRowNoEventArgs from
            // either one.
            grid2.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>((this.Action as StocksGoodsInfQryAction).DoGetRowNo);
            // Each grid has its own context menu, "menu_grid" and "menu_grid2".
            this.InitPopupMenu<Carpa.Action.ContextMenuAsyncAction>("menu_grid");
            // menu_grid2 is set up in its own call after menu_grid, and both calls use
            // ContextMenuAsyncAction.
            this.InitPopupMenu<Carpa.Action.ContextMenuAsyncAction>("menu_grid2");
            #endregion
		}
	}
}
