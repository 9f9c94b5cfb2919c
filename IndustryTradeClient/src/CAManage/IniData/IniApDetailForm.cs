/*
 * Connects a detail query form to an IniApDetailAction. InitializeAction looks up each control by
 * name into a typed field, casts the form's Action, and then attaches action methods to the form's
 * Loading event, the toolbar buttons, the grid toolbar and the grid. The lookups must come before
 * the subscriptions, because each subscription reads a field.
 */
namespace IndustryTradeClient.CAManage.IniData
{
    using System;
    using System.Windows;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Diagnostics;

    public class IniApDetailForm : Form
    {
        /// <summary>
        /// queryParams is a hidden field fetched with the visible controls; like the print controls
        /// and lblCondition, it gets no handler here.
        /// </summary>
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnCallBill;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        /// <summary>
        /// Initializes the action.
        /// </summary>
        [DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnCallBill = this.GetControl<CMToolButton>("btnCallBill");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The cast throws InvalidCastException if Action is another type, so the form must
            // already be paired with an IniApDetailAction.
            IniApDetailAction action = ((IniApDetailAction)(this.Action));
            // This form subscribes to Loading rather than Loaded, so DoLoading is bound to the
            // form's loading stage.
            this.Loading += new System.EventHandler(action.DoLoading);
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
            // btnCallBill goes to DoViewBillClick, while a row double-click goes to a separate
            // handler, DoRowDoubleClick.
            this.btnCallBill.Click += new System.EventHandler(action.DoViewBillClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDoubleClick);
        }

        public IniApDetailForm()
        {
        }
    }
}
