/*
 * Looks up the customer sales ranking form's controls by name and binds its toolbar buttons, a
 * checkbox, the grid toolbar and the grid to methods of the form's Action, cast to
 * BTypeSaleArrangeMentPostAction. The form holds only control references, and every event goes
 * straight to the action. Order matters within InitializeAction. Each field is assigned before its
 * events are subscribed, since += on a null field throws. The grid's popup menu is set up only
 * once every event is bound.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SaleManage.Report
{
	/// <summary>
	/// Binds the customer sales ranking form to the BTypeSaleArrangeMentPostAction handlers.
	/// </summary>
	public class BTypeSaleArrangeMentPostForm : Galbenia.Windows.Controls.Form
	{   
        /// <summary>
        /// Control references, null until InitializeAction assigns them from GetControl.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPrice;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryByPType;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnBGiveGather;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.CheckBox ckbShowAllType;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
	    
        /// <summary>
        /// A non-matching Action makes the as cast return null, and creating a delegate from a
        /// method of null throws NullReferenceException. The error therefore shows at the first
        /// subscription.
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
            btnDetailView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetailView");
            btnPrice = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPrice");
            BtnCostCaculate = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("BtnCostCaculate");
            btnQueryByPType = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryByPType");
            btnBGiveGather = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnBGiveGather");
            btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            ckbShowAllType = base.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowAllType");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // btnPreLevel and btnDetailView are looked up but get no Click handler here.
            btnQueryCond.Click += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).BtnQueryConditonClick);
            btnRefresh.Click += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).BtnRefreshClick);
            // The list-view button runs DoListBase, while a row double-click runs DoRowDblClick,
            // so the two gestures reach different methods in this form.
            btnListView.Click += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).DoListBase);
            // The price, cost, query-by-goods and gift-summary buttons each have a handler of
            // their own.
            btnPrice.Click += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).btnPriceClick);
            // A handler of the same name, BtnCostCaculateClick, is also bound in
            // OtherInStockDetailForm, but there it belongs to that form's own action type.
            BtnCostCaculate.Click += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).BtnCostCaculateClick);
            btnQueryByPType.Click += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).btnQueryByPTypeClick);
            btnBGiveGather.Click += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).btnBGiveGatherClick);
            // Help is bound to HOnClick here. Sibling forms bind HClick or HOnClick, so each line
            // must match the method on its own action class.
            btnHelp.Click += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).HOnClick);
            btnClose.Click += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).BtnCloseClick);
            // The show-all-types checkbox uses CheckedChange, so one handler covers both states.
            ckbShowAllType.CheckedChange += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).CKBShowAllPtypeOnchange);
            // The three grid-toolbar events each have a separate handler. DoGridRefresh here is
            // not the same method as BtnRefreshClick on the main toolbar.
            GridOperation.GridFilterClick += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).DoFilterClick);
            GridOperation.GridLocateClick += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).DoLocateClick);
            GridOperation.GridRefreshClick += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).DoGridRefresh);
            grid.SelectionChanged += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).OnGridSelectionChanged);
            // Double-clicking a row goes to DoRowDblClick, which is independent of the selection
            // handler on the line above.
            grid.RowDoubleClick += new System.EventHandler((this.Action as BTypeSaleArrangeMentPostAction).DoRowDblClick);
            // DoGetRowNo takes DataGridGetRowNoEventArgs, as the generic EventHandler type of
            // GetRowNo requires.
            grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>((this.Action as BTypeSaleArrangeMentPostAction).DoGetRowNo);
            // OnQueryDataContext and OnSortChanged must match the QueryDataContextEventHandler and
            // SortChangedEventHandler signatures. A mismatch fails to compile here rather than at
            // run time.
            grid.QueryDataContext += new Galbenia.Windows.Controls.DataGrid.QueryDataContextEventHandler((this.Action as BTypeSaleArrangeMentPostAction).OnQueryDataContext);
            grid.SortChanged += new Galbenia.Windows.Controls.XWGrid.SortChangedEventHandler((this.Action as BTypeSaleArrangeMentPostAction).OnSortChanged);
            // Attaches the grid's context menu "menu_grid" after the handlers.
            this.InitPopupMenu<Carpa.Action.ContextMenuAsyncAction>("menu_grid");
            #endregion
		}
	}
}
