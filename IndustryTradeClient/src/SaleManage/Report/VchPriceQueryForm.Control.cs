/*
 * Binds a report form to its VchPriceQueryAction. InitializeAction fetches each declared control
 * by name through GetControl and stores it in the matching field. It then casts the form's Action
 * and attaches the action's handlers to the refresh, view, help and close buttons, the three grid
 * operation events and the grid's row double-click.
 */
namespace IndustryTradeClient.SaleManage.Report {
    using System;
    using Carpa;
    using Grasp;
    using Galbenia.Windows;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class VchPriceQueryForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnView;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;

        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method. The lookups must run
        /// before the handler wiring below, because each += reads a field that stays null until it
        /// is assigned.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction() {
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnView = this.GetControl<CMToolButton>("btnView");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The cast throws InvalidCastException if Action is not a VchPriceQueryAction, before
            // any handler is attached. Each handler below must match the delegate type of the
            // event it joins.
            VchPriceQueryAction Action = ((VchPriceQueryAction)(this.Action));
            this.btnRefresh.Click += new System.EventHandler(Action.BtnRefreshData);
            this.btnView.Click += new System.EventHandler(Action.BtnViewBillClick);
            this.btnHelp.Click += new System.EventHandler(Action.HClick);
            this.btnClose.Click += new System.EventHandler(Action.BtnCloseClick);
            this.GridOperation.GridFilterClick += new System.EventHandler(Action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(Action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(Action.DoGridRefresh);
            // A row double-click reuses BtnViewBillClick, so it does the same as clicking btnView,
            // and changing that handler changes both.
            this.grid.RowDoubleClick += new System.EventHandler(Action.BtnViewBillClick);
        }
    }
}
