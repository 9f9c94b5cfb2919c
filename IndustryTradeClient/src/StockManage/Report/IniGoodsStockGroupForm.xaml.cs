/*
 * Binds the controls of a report form to fields and routes their events to an
 * IniGoodsStockGroupAction. The form has a tree view beside a grid, grid tools for filter, locate
 * and refresh, and a toolbar. InitializeAction resolves each control by name, then casts Action
 * and subscribes that one instance's methods. Some entry points share a handler: the grid's
 * refresh menu and the refresh button run the same code, as do a grid row double-click and the
 * detail-view button.
 */
using System;
using System.ServiceModel;
using Galbenia.Windows.Controls;
using Carpa;

namespace IndustryTradeClient.StockManage.Report
{
    public class IniGoodsStockGroupForm : Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        /// <summary>
        /// IsShowDetail is a second HiddenField next to queryParams; neither gets a handler in this
        /// class.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField IsShowDetail;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Galbenia.Windows.Controls.TreeView tvParRec;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.IsShowDetail = base.GetControl<Galbenia.Windows.Controls.HiddenField>("IsShowDetail");
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnDetailView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetailView");
            this.btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lbTitle = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbTitle");
            this.lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.tvParRec = base.GetControl<Galbenia.Windows.Controls.TreeView>("tvParRec");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            #region 事件处理代码
            // The cast throws InvalidCastException if Action is another type, and it must follow
            // the lookups because the subscriptions below go through the fields.
            IniGoodsStockGroupAction action = (IniGoodsStockGroupAction)this.Action;
            this.Loaded += new EventHandler(action.DoFormLoaded);
            this.btnRefresh.Click += new EventHandler(action.btnRefreshClick);
            this.btnDetailView.Click += new EventHandler(action.DobtnDetailViewClick);
            this.btnHelp.Click += new EventHandler(action.BtnDoHelp);
            this.btnClose.Click += new EventHandler(action.btnCloseClick);
            // The three GridOperation events map one to one onto DoFilterClick, DoLocateClick and
            // DoGridRefresh. DoGridRefresh is a different handler from btnRefreshClick, so the
            // grid tool's refresh and the toolbar refresh do not run the same code.
            this.GridOperation.GridFilterClick += new EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new EventHandler(action.DoGridRefresh);
            // tvParRec gets TVTreeNodeRendering with TreeNodeRenderingEventArgs for node
            // rendering, and TVSelectChanged for changes to the selected node.
            this.tvParRec.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(action.TVTreeNodeRendering);
            this.tvParRec.SelectionChanged += new EventHandler(action.TVSelectChanged);
            // Because btnRefreshClick and DobtnDetailViewClick are reused here, they receive the
            // grid as sender instead of a button, so neither handler should rely on the sender's
            // type.
            this.grid.RefreshMenuClick += new EventHandler(action.btnRefreshClick);
            this.grid.RowDoubleClick += new EventHandler(action.DobtnDetailViewClick);

            #endregion
        }
    }
}
