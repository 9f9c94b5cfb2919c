/*
 * Resolves the stock quantity-by-unit detail form's controls by name. It binds the form's Loading
 * event, the toolbar, the grid toolbar and the grid to methods of the form's Action cast to
 * StockAUnitQtyDetailAction. Loading is the only form-level event bound in this file. All fields
 * are assigned before subscriptions, because += on a null field throws. The "menu_grid" popup menu
 * is set up after everything is bound.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Report
{
	/// <summary>
	/// Binds the stock quantity-by-unit detail form to the StockAUnitQtyDetailAction handlers.
	/// Every handler depends on that action type.
	/// </summary>
	public class StockAUnitQtyDetailForm : Galbenia.Windows.Controls.Form
	{   
        /// <summary>
        /// Control references, each null until InitializeAction assigns it from GetControl.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable title;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
	    
        /// <summary>
        /// If Action is not a StockAUnitQtyDetailAction, the as cast yields null. The first
        /// delegate built from it, the Loading subscription, then throws NullReferenceException.
        /// </summary>
        protected override void InitializeAction()
		{
            #region 添加事件
            queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnQueryCond = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnCallBill = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCallBill");
            btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            title = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("title");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The call-bill button opens the source bill of the selected row through
            // BtnCallBillClick, alongside the query, refresh, help and close buttons.
            // As in StockListDetailForm: DoLoading finds the grid before the action's Initialize uses it.
            this.Loading += new System.EventHandler((this.Action as StockAUnitQtyDetailAction).DoLoading);
            btnQueryCond.Click += new System.EventHandler((this.Action as StockAUnitQtyDetailAction).BtnQueryConditonClick);
            // The main toolbar refresh runs BtnRefreshClick, and the grid toolbar's refresh below
            // runs the separate DoGridRefresh.
            btnRefresh.Click += new System.EventHandler((this.Action as StockAUnitQtyDetailAction).BtnRefreshClick);
            // The call-bill button runs BtnViewBillClick, whereas a row double-click runs
            // OnRowDoubleClick, so the two reach different methods.
            btnCallBill.Click += new System.EventHandler((this.Action as StockAUnitQtyDetailAction).BtnViewBillClick);
            // Help is bound to HClick here and close to BtnCloseClick. Both names must exist on
            // StockAUnitQtyDetailAction.
            btnHelp.Click += new System.EventHandler((this.Action as StockAUnitQtyDetailAction).HClick);
            btnClose.Click += new System.EventHandler((this.Action as StockAUnitQtyDetailAction).BtnCloseClick);
            // The grid toolbar's filter, locate and refresh are three events with three separate
            // handlers.
            GridOperation.GridFilterClick += new System.EventHandler((this.Action as StockAUnitQtyDetailAction).DoFilterClick);
            GridOperation.GridLocateClick += new System.EventHandler((this.Action as StockAUnitQtyDetailAction).DoLocateClick);
            GridOperation.GridRefreshClick += new System.EventHandler((this.Action as StockAUnitQtyDetailAction).DoGridRefresh);
            // Grid selection, double-click, row numbering, data context and sort are all handled
            // by the same action.
            grid.SelectionChanged += new System.EventHandler((this.Action as StockAUnitQtyDetailAction).OnGridSelectionChanged);
            grid.RowDoubleClick += new System.EventHandler((this.Action as StockAUnitQtyDetailAction).OnRowDoubleClick);
            // DoGetRowNo receives DataGridGetRowNoEventArgs through the generic EventHandler that
            // GetRowNo declares.
            grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>((this.Action as StockAUnitQtyDetailAction).DoGetRowNo);
            // OnQueryDataContext and OnSortChanged must match the delegate types declared by
            // DataGrid and XWGrid, not EventHandler.
            grid.QueryDataContext += new Galbenia.Windows.Controls.DataGrid.QueryDataContextEventHandler((this.Action as StockAUnitQtyDetailAction).OnQueryDataContext);
            grid.SortChanged += new Galbenia.Windows.Controls.XWGrid.SortChangedEventHandler((this.Action as StockAUnitQtyDetailAction).OnSortChanged);
            // Attaches the grid's context menu "menu_grid" after the handlers.
            this.InitPopupMenu<Carpa.Action.ContextMenuAsyncAction>("menu_grid");
            #endregion
		}
	}
}
