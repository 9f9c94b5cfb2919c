/*
 * Fills the other stock-in detail form's control fields by name and subscribes toolbar,
 * grid-toolbar and grid events to methods of the form's Action cast to OtherInStockDetailAction.
 * Unlike several sibling forms, it has no query-condition or help button, and its print button is
 * bound to a handler of the action. Every field is assigned before its events are subscribed,
 * since += on a null field throws. The "menu_grid" popup menu is set up after all subscriptions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Report
{
	/// <summary>
	/// Binds the other stock-in detail form to the OtherInStockDetailAction handlers.
	/// </summary>
	public class OtherInStockDetailForm : Galbenia.Windows.Controls.Form
	{   
        /// <summary>
        /// Control references, null until InitializeAction assigns them from GetControl.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
	    
        /// <summary>
        /// If Action is not an OtherInStockDetailAction, the as cast yields null, and the first
        /// delegate created from it throws NullReferenceException.
        /// </summary>
        protected override void InitializeAction()
		{
            #region 添加事件
            queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnView");
            BtnCostCaculate = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("BtnCostCaculate");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // Unlike the other report forms, the print button here gets its own Click handler,
            // BtnPrintClick.
            btnPrint.Click += new System.EventHandler((this.Action as OtherInStockDetailAction).BtnPrintClick);
            btnRefresh.Click += new System.EventHandler((this.Action as OtherInStockDetailAction).BtnRefreshClick);
            // The view button runs BtnViewBillClick, while a row double-click runs DoRowDblClick,
            // so the two gestures reach different methods.
            btnView.Click += new System.EventHandler((this.Action as OtherInStockDetailAction).BtnViewBillClick);
            // Cost calculation is bound to BtnCostCaculateClick. BTypeSaleArrangeMentPostForm
            // binds a method of the same name on its own action.
            BtnCostCaculate.Click += new System.EventHandler((this.Action as OtherInStockDetailAction).BtnCostCaculateClick);
            btnClose.Click += new System.EventHandler((this.Action as OtherInStockDetailAction).BtnCloseClick);
            // The grid toolbar's refresh goes to DoGridRefresh, which is separate from
            // BtnRefreshClick on the main toolbar.
            GridOperation.GridFilterClick += new System.EventHandler((this.Action as OtherInStockDetailAction).DoFilterClick);
            GridOperation.GridLocateClick += new System.EventHandler((this.Action as OtherInStockDetailAction).DoLocateClick);
            GridOperation.GridRefreshClick += new System.EventHandler((this.Action as OtherInStockDetailAction).DoGridRefresh);
            grid.SelectionChanged += new System.EventHandler((this.Action as OtherInStockDetailAction).OnGridSelectionChanged);
            grid.RowDoubleClick += new System.EventHandler((this.Action as OtherInStockDetailAction).DoRowDblClick);
            // DoGetRowNo takes DataGridGetRowNoEventArgs, as the generic EventHandler of GetRowNo
            // requires.
            grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>((this.Action as OtherInStockDetailAction).DoGetRowNo);
            // QueryDataContext and SortChanged need handlers matching their own delegate types,
            // and a signature mismatch fails at compile time.
            grid.QueryDataContext += new Galbenia.Windows.Controls.DataGrid.QueryDataContextEventHandler((this.Action as OtherInStockDetailAction).OnQueryDataContext);
            grid.SortChanged += new Galbenia.Windows.Controls.XWGrid.SortChangedEventHandler((this.Action as OtherInStockDetailAction).OnSortChanged);
            // Attaches the grid's context menu "menu_grid" after the handlers.
            this.InitPopupMenu<Carpa.Action.ContextMenuAsyncAction>("menu_grid");
            #endregion
		}
	}
}
