/*
 * Wires a task-bill list window: InitializeAction fetches every declared control by name, casts
 * the form's Action to InceptTaskBillAction and subscribes its handlers. The query, add, edit and
 * delete task-bill buttons, help and close each get one click handler, and double-clicking a grid
 * row goes to OnDoubleClick. Lookups come first because each subscription reads a field that is
 * null until its lookup runs.
 */
namespace IndustryTradeClient.WorkTable.Report {
    
    
    /// <summary>
    /// <para>任务单接收列表</para>
    /// </summary>
    public class InceptTaskBillForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton QueryTaskBill;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton AddTaskBill;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton EditTaskBill;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton DeleteTaskBill;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            // queryParams, btnPrint, printAction and lblCondition are fetched here but receive no
            // subscription; only the task-bill buttons, help, close and the grid get handlers.
            this.queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.QueryTaskBill = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("QueryTaskBill");
            this.AddTaskBill = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("AddTaskBill");
            this.EditTaskBill = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("EditTaskBill");
            this.DeleteTaskBill = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("DeleteTaskBill");
            this.btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The local variable has the same name as its type; in the member accesses below C#
            // resolves it to the variable, so each handler is an instance method of this action
            // object, and the cast throws InvalidCastException if Action is another type.
            WorkTable.Report.InceptTaskBillAction InceptTaskBillAction = ((WorkTable.Report.InceptTaskBillAction)(this.Action));
            this.QueryTaskBill.Click += new System.EventHandler(InceptTaskBillAction.BtnQueryConditonClick);
            this.AddTaskBill.Click += new System.EventHandler(InceptTaskBillAction.DoAddTaskBill);
            this.EditTaskBill.Click += new System.EventHandler(InceptTaskBillAction.DoEditTaskBill);
            this.DeleteTaskBill.Click += new System.EventHandler(InceptTaskBillAction.DoDeleteTaskBill);
            // Help clicks go to HClick, named differently from the other handlers, so search for
            // that name when tracing help behaviour.
            this.btnHelp.Click += new System.EventHandler(InceptTaskBillAction.HClick);
            this.btnClose.Click += new System.EventHandler(InceptTaskBillAction.BtnCloseClick);
            // The grid's only subscription is RowDoubleClick; OnDoubleClick gets the grid as
            // sender and has to determine the clicked row itself, since plain EventArgs carry no
            // row.
            this.grid.RowDoubleClick += new System.EventHandler(InceptTaskBillAction.OnDoubleClick);
        }
    }
}
