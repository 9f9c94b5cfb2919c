/*
 * Binds the form's controls to typed fields and routes their events to a OneGoodsAssayShowAction.
 * InitializeAction first looks up each control by name with GetControl and stores it in its field.
 * It then casts the form's Action to OneGoodsAssayShowAction and subscribes that action's handlers
 * to the query-condition, refresh, help and close buttons and to the grid toolbar's filter, locate
 * and refresh events.
 */
namespace IndustryTradeClient.SaleManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class OneGoodsAssayShowForm : Form
    {        
        internal HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnQueryCond;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal CMTitleLable lbTitle;
        
        internal Label lblCondition;
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;
        
        /// <summary>
        /// The attribute marks this as non-user code, so a debugger using Just My Code steps over
        /// this wiring by default.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lbTitle = this.GetControl<CMTitleLable>("lbTitle");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The cast throws InvalidCastException if Action is another type, and every
            // subscription below goes through this local.
            OneGoodsAssayShowAction Action = ((OneGoodsAssayShowAction)(this.Action));
            // Subscriptions come only after all lookups, because adding a handler to an event of a
            // field that is still null throws NullReferenceException.
            this.btnQueryCond.Click += new System.EventHandler(Action.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(Action.BtnRefreshData);
            this.btnHelp.Click += new System.EventHandler(Action.HOnClick);
            this.btnClose.Click += new System.EventHandler(Action.BtnCloseClick);
            // Each of the three grid toolbar events has its own handler, separate from
            // BtnRefreshData on the refresh button.
            this.GridOperation.GridFilterClick += new System.EventHandler(Action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(Action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(Action.DoGridRefresh);
        }
    }
}
