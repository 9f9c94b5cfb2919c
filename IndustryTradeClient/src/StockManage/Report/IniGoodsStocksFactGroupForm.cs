/*
 * Binds a report form that pairs the tvParRec tree view with a grid to an
 * IniGoodsStocksFactGroupAction. InitializeAction resolves two hidden fields, queryParams and
 * IsShowDetail, and the other controls by name. It casts Action to the concrete type and
 * subscribes handlers to the form's own Loaded event, the toolbar buttons, the grid toolbar, the
 * tree's node rendering and selection changes, and the grid's refresh menu and row double-click.
 */
namespace IndustryTradeClient.StockManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class IniGoodsStocksFactGroupForm : Form
    {        
        internal HiddenField queryParams;
        
        internal HiddenField IsShowDetail;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnDetailView;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal CMTitleLable lbTitle;
        
        internal Label lblCondition;
        
        internal CMGridOperationTools GridOperation;
        
        internal TreeView tvParRec;

        internal CMXWGrid grid;
        
        /// <summary>
        /// Non-user code, so a Just My Code debugger steps over this wiring.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.IsShowDetail = this.GetControl<HiddenField>("IsShowDetail");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnDetailView = this.GetControl<CMToolButton>("btnDetailView");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lbTitle = this.GetControl<CMTitleLable>("lbTitle");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.tvParRec = this.GetControl<TreeView>("tvParRec");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // If Action is not an IniGoodsStocksFactGroupAction this throws InvalidCastException
            // and no handler is attached.
            IniGoodsStocksFactGroupAction Action = ((IniGoodsStocksFactGroupAction)(this.Action));
            // DoFormLoaded listens to the form's own Loaded event. Every other subscription below
            // targets a child control, so all lookups above must already have filled the fields.
            this.Loaded += new System.EventHandler(Action.DoFormLoaded);
            this.btnRefresh.Click += new System.EventHandler(Action.btnRefreshClick);
            this.btnDetailView.Click += new System.EventHandler(Action.DobtnDetailViewClick);
            this.btnHelp.Click += new System.EventHandler(Action.BtnDoHelp);
            this.btnClose.Click += new System.EventHandler(Action.btnCloseClick);
            this.GridOperation.GridFilterClick += new System.EventHandler(Action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(Action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(Action.DoGridRefresh);
            // TreeNodeRendering uses the generic EventHandler with TreeNodeRenderingEventArgs, so
            // TVTreeNodeRendering must take that argument type. Selection changes in the same tree
            // go to TVSelectChanged.
            this.tvParRec.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(Action.TVTreeNodeRendering);
            this.tvParRec.SelectionChanged += new System.EventHandler(Action.TVSelectChanged);
            // The grid's refresh menu goes to btnRefresh1Click, not to btnRefreshClick or
            // DoGridRefresh. This gives the form three refresh entry points that can behave
            // differently.
            this.grid.RefreshMenuClick += new System.EventHandler(Action.btnRefresh1Click);
            // A row double-click shares DobtnDetailViewClick with the detail button, so one
            // handler serves both gestures.
            this.grid.RowDoubleClick += new System.EventHandler(Action.DobtnDetailViewClick);
        }
    }
}
