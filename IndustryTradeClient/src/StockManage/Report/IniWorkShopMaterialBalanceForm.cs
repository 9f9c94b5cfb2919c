/*
 * Connects the workshop material balance layout to IniWorkShopMaterialBalanceAction.
 * InitializeAction fetches each control by name into internal fields and casts the form's Action.
 * It then attaches handlers for form load, the refresh, detail, help and close buttons, the grid
 * operation toolbar, the tree and the grid. Unlike the stock-count form, every grid interaction
 * here is a grid-level event; no column is fetched or wired.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// Workshop material balance report; the tree on the left drives what the grid shows.
    /// </summary>
    public class IniWorkShopMaterialBalanceForm : global::Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// Marked as non-user code, so the debugger steps through this wiring by default.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.queryParams = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("queryParams");
            // IsShowDetail is a hidden field, so the detail-mode flag survives as form state for
            // the action to read.
            this.IsShowDetail = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("IsShowDetail");
            // btnPrint, printAction, lbTitle and lblCondition are fetched into fields but receive
            // no handler in this method.
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnDetailView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetailView");
            this.btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lbTitle = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbTitle");
            this.lblCondition = base.GetControl<global::Galbenia.Windows.Controls.Label>("lblCondition");
            // GridOperation is a separate toolbar control. Its filter, locate and refresh clicks
            // come from it, not from the grid, and are routed to the action below.
            this.GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.tvParRec = base.GetControl<global::Galbenia.Windows.Controls.TreeView>("tvParRec");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // A wrong Action type makes this cast throw before any handler is attached. The fields
            // stay filled, but no event reaches the action.
            IndustryTradeClient.StockManage.Report.IniWorkShopMaterialBalanceAction Action_Dealt = (IndustryTradeClient.StockManage.Report.IniWorkShopMaterialBalanceAction)this.Action;
            this.Loaded += new System.EventHandler(Action_Dealt.DoFormLoaded);
            // btnRefresh and the toolbar's GridRefreshClick go to different handlers,
            // btnRefreshClick and DoGridRefresh. A change made to one refresh path does not carry
            // over to the other.
            this.btnRefresh.Click += new System.EventHandler(Action_Dealt.btnRefreshClick);
            // The detail view can be opened two ways: by the toolbar button or by double-clicking
            // a grid row. Both call DobtnDetailViewClick, so that handler cannot rely on the
            // sender being a button.
            this.btnDetailView.Click += new System.EventHandler(Action_Dealt.DobtnDetailViewClick);
            this.btnHelp.Click += new System.EventHandler(Action_Dealt.BtnDoHelp);
            this.btnClose.Click += new System.EventHandler(Action_Dealt.btnCloseClick);
            // The toolbar's filter and locate clicks have handlers of their own and do not go
            // through btnRefreshClick or DoGridRefresh.
            this.GridOperation.GridFilterClick += new System.EventHandler(Action_Dealt.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(Action_Dealt.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(Action_Dealt.DoGridRefresh);
            // TreeNodeRendering is subscribed before SelectionChanged; nodes are customised as
            // they render, and a change of selection is expected to reload the grid.
            this.tvParRec.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(Action_Dealt.TVTreeNodeRendering);
            this.tvParRec.SelectionChanged += new System.EventHandler(Action_Dealt.TVSelectChanged);
            this.grid.RowDoubleClick += new System.EventHandler(Action_Dealt.DobtnDetailViewClick);
        }

        /// <summary>
        /// These fields stay null until InitializeAction assigns them. Being internal, any class in
        /// the assembly can read them, including the hidden IsShowDetail and queryParams.
        /// </summary>
        internal global::Galbenia.Windows.Controls.HiddenField queryParams;
        internal global::Galbenia.Windows.Controls.HiddenField IsShowDetail;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
        internal global::Galbenia.Windows.Controls.Label lblCondition;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal global::Galbenia.Windows.Controls.TreeView tvParRec;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
