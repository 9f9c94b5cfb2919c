/*
 * Binds the vendor balance query dialog's twenty-four controls to fields and routes their events
 * to AtypeVendorBalanceQueryAction. It wires the saved-summary tree, its add, save and delete
 * buttons, the period radio list and the OK button. It also wires the four buttons that sit
 * between the type tree tvXType and the list lbSelected, each to its own handler. The account
 * selector, currency drop-down, account checkbox, level spinner, date editors, panels and close
 * button get no handler here. Lookup comes before subscription because each += needs a field that
 * is not null.
 */
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
    public class AtypeVendorBalanceQueryForm : Form
    {
        internal HiddenField queryParams;
        internal TreeView mySummary;
        internal Button btnAdd;
        internal Button btnSave;
        internal Button btnDelete;
        internal XWSelectorEdit edtAtype;
        internal DropDownEdit edtForeign;
        internal CheckBox chkAccount;
        internal RadioButtonList Period;
        internal VPanel PeriodPanel;
        internal DropDownEdit beginPeriodEdit;
        internal DropDownEdit endPeriodEdit;
        internal VPanel DayPanel;
        internal DateEdit beginDayEdit;
        internal DateEdit endDayEdit;
        internal TreeView tvXType;
        internal Button btnSelect;
        internal Button btnRemove;
        internal Button btnAllSelect;
        internal Button btnAllRemove;
        internal SpinEdit edtLevel;
        internal ListBox lbSelected;
        internal Button btnOk;
        internal CloseButton btnClose;

        /// <summary>
        /// DebuggerNonUserCode marks this method as non-user code, so the debugger steps through it
        /// by default. Set breakpoints in the action's handlers instead.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.mySummary = this.GetControl<TreeView>("mySummary");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnSave = this.GetControl<Button>("btnSave");
            this.btnDelete = this.GetControl<Button>("btnDelete");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.edtForeign = this.GetControl<DropDownEdit>("edtForeign");
            this.chkAccount = this.GetControl<CheckBox>("chkAccount");
            this.Period = this.GetControl<RadioButtonList>("Period");
            this.PeriodPanel = this.GetControl<VPanel>("PeriodPanel");
            this.beginPeriodEdit = this.GetControl<DropDownEdit>("beginPeriodEdit");
            this.endPeriodEdit = this.GetControl<DropDownEdit>("endPeriodEdit");
            this.DayPanel = this.GetControl<VPanel>("DayPanel");
            this.beginDayEdit = this.GetControl<DateEdit>("beginDayEdit");
            this.endDayEdit = this.GetControl<DateEdit>("endDayEdit");
            this.tvXType = this.GetControl<TreeView>("tvXType");
            this.btnSelect = this.GetControl<Button>("btnSelect");
            this.btnRemove = this.GetControl<Button>("btnRemove");
            this.btnAllSelect = this.GetControl<Button>("btnAllSelect");
            this.btnAllRemove = this.GetControl<Button>("btnAllRemove");
            this.edtLevel = this.GetControl<SpinEdit>("edtLevel");
            this.lbSelected = this.GetControl<ListBox>("lbSelected");
            this.btnOk = this.GetControl<Button>("btnOk");
            this.btnClose = this.GetControl<CloseButton>("btnClose");

            // Every handler below is an instance method on this one action object, so all of them
            // share whatever state it holds across the summary, selection and OK steps.
            AtypeVendorBalanceQueryAction CurrentAction = ((AtypeVendorBalanceQueryAction)(this.Action));
            // Loaded is the form's own event, reached through base. DoFormLoaded is the only
            // handler here that is not tied to a control.
            base.Loaded += new System.EventHandler(CurrentAction.DoFormLoaded);
            this.mySummary.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(CurrentAction.DoTreeNodeRendering);
            this.btnAdd.Click += new System.EventHandler(CurrentAction.DoAddSummary);
            this.btnSave.Click += new System.EventHandler(CurrentAction.DoSaveSummary);
            this.btnDelete.Click += new System.EventHandler(CurrentAction.DoDeleSummary);
            this.Period.Change += new System.EventHandler(CurrentAction.DoDateQuery);
            // tvXType, edtLevel and lbSelected raise no events of their own here. The four buttons
            // are the only wired path between the tree and the list.
            this.btnSelect.Click += new System.EventHandler(CurrentAction.btnSelect_Click);
            this.btnRemove.Click += new System.EventHandler(CurrentAction.btnRemove_Click);
            this.btnAllSelect.Click += new System.EventHandler(CurrentAction.btnAllSelect_Click);
            this.btnAllRemove.Click += new System.EventHandler(CurrentAction.btnAllRemove_Click);
            this.btnOk.Click += new System.EventHandler(CurrentAction.DoBtnOk);
        }
    }
}
