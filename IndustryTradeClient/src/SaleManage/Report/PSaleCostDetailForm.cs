/*
 * Connects the form's named controls to typed fields and hands their events to a
 * PSaleCostDetailAction. InitializeAction resolves each control by name with GetControl and then
 * casts the form's Action to that action type. It then subscribes the action's handlers to the
 * refresh, cost-calculation, help and close buttons and to the grid toolbar's filter, locate and
 * refresh events. This form has no title label field.
 */
namespace IndustryTradeClient.SaleManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class PSaleCostDetailForm : Form
    {        
        internal HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton BtnCostCaculate;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal Label lblCondition;
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;
        
        /// <summary>
        /// Non-user code, so with Just My Code enabled the debugger steps over this method.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.BtnCostCaculate = this.GetControl<CMToolButton>("BtnCostCaculate");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // Fails with InvalidCastException if the form's Action is not a PSaleCostDetailAction;
            // every handler below is taken from this instance.
            PSaleCostDetailAction Action = ((PSaleCostDetailAction)(this.Action));
            // The lookups above must finish first, because subscribing to an event on a still-null
            // field throws. The toolbar refresh runs BtnRefreshData, whereas the grid toolbar
            // refresh below runs DoGridRefresh, so the two refresh paths use different handlers.
            this.btnRefresh.Click += new System.EventHandler(Action.BtnRefreshData);
            this.BtnCostCaculate.Click += new System.EventHandler(Action.BtnCostCaculateClick);
            this.btnHelp.Click += new System.EventHandler(Action.HClick);
            this.btnClose.Click += new System.EventHandler(Action.BtnCloseClick);
            this.GridOperation.GridFilterClick += new System.EventHandler(Action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(Action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(Action.DoGridRefresh);
        }
    }
}
