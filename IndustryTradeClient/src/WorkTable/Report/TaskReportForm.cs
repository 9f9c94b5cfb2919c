/*
 * Binds the task report form to TaskReportAction. InitializeAction fetches every control by name
 * and casts the form's action. It then subscribes handlers for query, refresh, help, close,
 * filter, Enter in the number box, and grid row double-click. queryParams, btnPrint, printAction
 * and lblCondition are only fetched here, with no handlers attached in this method.
 */
namespace IndustryTradeClient.WorkTable.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    public class TaskReportForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton QueryTaskBill;
        internal CMToolButton DoRefresh;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal TextEdit NumberQuery;
        internal SpeedButton btnFilter;
        internal Label lblCondition;
        internal CMXWGrid grid;

        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            // Controls are fetched before any subscription so that no handler is attached through
            // a null field.
            this.queryParams = base.GetControl<HiddenField>("queryParams");
            this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<CMReportAction>("printAction");
            this.QueryTaskBill = base.GetControl<CMToolButton>("QueryTaskBill");
            this.DoRefresh = base.GetControl<CMToolButton>("DoRefresh");
            this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<CMToolButton>("btnClose");
            this.NumberQuery = base.GetControl<TextEdit>("NumberQuery");
            this.btnFilter = base.GetControl<SpeedButton>("btnFilter");
            this.lblCondition = base.GetControl<Label>("lblCondition");
            this.grid = base.GetControl<CMXWGrid>("grid");
            // Throws InvalidCastException if the form's action is not a TaskReportAction.
            TaskReportAction action = (TaskReportAction) base.Action;
            this.QueryTaskBill.Click += new EventHandler(action.BtnQueryConditonClick);
            this.DoRefresh.Click += new EventHandler(action.DoRefresh);
            this.btnHelp.Click += new EventHandler(action.HClick);
            this.btnClose.Click += new EventHandler(action.BtnCloseClick);
            // Pressing Enter in NumberQuery is routed to DoTextEnterPress with EnterPressEventArgs
            // rather than a plain click.
            this.NumberQuery.EnterPress += new EventHandler<EnterPressEventArgs>(action.DoTextEnterPress);
            this.btnFilter.Click += new EventHandler(action.DoFilterClick);
            // Double-clicking a grid row calls OnDoubleClick on the action.
            this.grid.RowDoubleClick += new EventHandler(action.OnDoubleClick);
        }
    }
}
