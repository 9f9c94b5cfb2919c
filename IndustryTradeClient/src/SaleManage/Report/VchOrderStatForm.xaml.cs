/*
 * Fetches the sales order statistics form's controls by name into typed fields and subscribes
 * their events to methods of the form's Action cast to VchOrderStatAction. The form only routes
 * events: selection, sorting, data loading and the toolbar actions are all handled by that one
 * action. Inside InitializeAction every lookup comes before every subscription, since += on a
 * field that GetControl has not yet assigned throws. InitPopupMenu for "menu_grid" runs after all
 * events are bound.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SaleManage.Report
{
	/// <summary>
	/// Binds the sales order statistics form to the VchOrderStatAction handlers.
	/// </summary>
	public class VchOrderStatForm : Galbenia.Windows.Controls.Form
	{   
        /// <summary>
        /// Control references, each null until its GetControl call in InitializeAction.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnGatherByPType;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.CheckBox ckAbeyantOrder;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
	    
        /// <summary>
        /// When Action is not a VchOrderStatAction, the as cast yields null and creating the first
        /// delegate throws NullReferenceException. The mismatch therefore surfaces during
        /// initialization.
        /// </summary>
        protected override void InitializeAction()
		{
            #region 添加事件
            queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnQueryCond = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnPreLevel = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPreLevel");
            btnListView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnListView");
            btnGatherByPType = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnGatherByPType");
            btnDetailView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetailView");
            btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            ckAbeyantOrder = base.GetControl<Galbenia.Windows.Controls.CheckBox>("ckAbeyantOrder");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // btnPreLevel, btnGatherByPType and btnDetailView are looked up but get no Click
            // handler here.
            btnQueryCond.Click += new System.EventHandler((this.Action as VchOrderStatAction).BtnQueryConditonClick);
            // The main toolbar refresh goes to BtnRefreshClick, and the grid toolbar's refresh
            // below goes to the separate DoGridRefresh.
            btnRefresh.Click += new System.EventHandler((this.Action as VchOrderStatAction).BtnRefreshClick);
            // The list-view button runs btnListViewClick, while a row double-click runs
            // DoRowDblClick, so the two gestures reach different methods.
            btnListView.Click += new System.EventHandler((this.Action as VchOrderStatAction).btnListViewClick);
            // Help is bound to HOnClick and close to BtnCloseClick. Both names must exist on
            // VchOrderStatAction for this to compile.
            btnHelp.Click += new System.EventHandler((this.Action as VchOrderStatAction).HOnClick);
            btnClose.Click += new System.EventHandler((this.Action as VchOrderStatAction).BtnCloseClick);
            // The pending-order checkbox uses CheckedChange, so one handler covers both states.
            ckAbeyantOrder.CheckedChange += new System.EventHandler((this.Action as VchOrderStatAction).ckIsShowAbeyantOrderClick);
            // Filter, locate and refresh on the grid toolbar are three events with three separate
            // handlers.
            GridOperation.GridFilterClick += new System.EventHandler((this.Action as VchOrderStatAction).DoFilterClick);
            GridOperation.GridLocateClick += new System.EventHandler((this.Action as VchOrderStatAction).DoLocateClick);
            GridOperation.GridRefreshClick += new System.EventHandler((this.Action as VchOrderStatAction).DoGridRefresh);
            grid.SelectionChanged += new System.EventHandler((this.Action as VchOrderStatAction).OnGridSelectionChanged);
            // SortChanged is wired before the other grid events. Nothing shown depends on that
            // order.
            grid.SortChanged += new Galbenia.Windows.Controls.XWGrid.SortChangedEventHandler((this.Action as VchOrderStatAction).OnSortChanged);
            // Row double-click is handled by DoRowDblClick alone, and no other control in this
            // form is bound to it.
            grid.RowDoubleClick += new System.EventHandler((this.Action as VchOrderStatAction).DoRowDblClick);
            // DoGetRowNo receives DataGridGetRowNoEventArgs, the argument type of the generic
            // EventHandler that GetRowNo declares.
            grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>((this.Action as VchOrderStatAction).DoGetRowNo);
            // OnQueryDataContext must match the QueryDataContextEventHandler signature rather than
            // EventHandler. A mismatch fails at compile time.
            grid.QueryDataContext += new Galbenia.Windows.Controls.DataGrid.QueryDataContextEventHandler((this.Action as VchOrderStatAction).OnQueryDataContext);
            // Attaches the grid's context menu "menu_grid" after the handlers.
            this.InitPopupMenu<Carpa.Action.ContextMenuAsyncAction>("menu_grid");
            #endregion
		}
	}
}
