/*
 * Connects the employee balance query dialog to EmployeeAtypeBalanceQueryAction. InitializeAction
 * fetches sixteen controls by name. It then attaches the form's Loaded event, the summary tree's
 * node rendering, the add, save and delete buttons, the period radio list and the OK button to
 * handlers on that action. The close button, hidden query field, period and day editors, employee
 * selector and account checkbox get no handler here. All lookups come before the first
 * subscription, since each += reads a field that must already be set.
 */
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    public class EmployeeAtypeBalanceQueryForm : Form
    {
        internal HiddenField queryParams;
        internal TreeView mySummary;
        internal Button btnAdd;
        internal Button btnSave;
        internal Button btnDelete;
        internal RadioButtonList Period;
        internal VPanel PeriodPanel;
        internal DropDownEdit beginPeriodEdit;
        internal DropDownEdit endPeriodEdit;
        internal VPanel DayPanel;
        internal DateEdit beginDayEdit;
        internal DateEdit endDayEdit;
        internal XWSelectorEdit edtEmployee;
        internal CheckBox chkAccount;
        internal Button btnOk;
        internal CloseButton btnClose;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.mySummary = this.GetControl<TreeView>("mySummary");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnSave = this.GetControl<Button>("btnSave");
            this.btnDelete = this.GetControl<Button>("btnDelete");
            this.Period = this.GetControl<RadioButtonList>("Period");
            this.PeriodPanel = this.GetControl<VPanel>("PeriodPanel");
            this.beginPeriodEdit = this.GetControl<DropDownEdit>("beginPeriodEdit");
            this.endPeriodEdit = this.GetControl<DropDownEdit>("endPeriodEdit");
            this.DayPanel = this.GetControl<VPanel>("DayPanel");
            this.beginDayEdit = this.GetControl<DateEdit>("beginDayEdit");
            this.endDayEdit = this.GetControl<DateEdit>("endDayEdit");
            this.edtEmployee = this.GetControl<XWSelectorEdit>("edtEmployee");
            this.chkAccount = this.GetControl<CheckBox>("chkAccount");
            this.btnOk = this.GetControl<Button>("btnOk");
            this.btnClose = this.GetControl<CloseButton>("btnClose");

            EmployeeAtypeBalanceQueryAction CurrentAction = ((EmployeeAtypeBalanceQueryAction)(this.Action));
            // Loaded is the form's own event, reached through base, so DoFormLoaded is tied to the
            // form rather than to any control.
            base.Loaded += new System.EventHandler(CurrentAction.DoFormLoaded);
            // The rendering event carries TreeNodeRenderingEventArgs, so its handler takes that
            // typed generic signature instead of a plain EventHandler.
            this.mySummary.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(CurrentAction.DoTreeNodeRendering);
            this.btnAdd.Click += new System.EventHandler(CurrentAction.DoAddSummary);
            this.btnSave.Click += new System.EventHandler(CurrentAction.DoSaveSummary);
            this.btnDelete.Click += new System.EventHandler(CurrentAction.DoDeleSummary);
            // The radio list is the only control that raises an event for the period choice. The
            // two panels and their begin and end editors have no handler of their own.
            this.Period.Change += new System.EventHandler(CurrentAction.DoDateQuery);
            this.btnOk.Click += new System.EventHandler(CurrentAction.DoBtnOk);
        }
    }
}
