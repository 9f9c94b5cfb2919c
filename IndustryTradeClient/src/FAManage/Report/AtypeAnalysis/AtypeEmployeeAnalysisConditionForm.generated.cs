/*
 * Binds the controls of a condition screen for an analysis report to fields and attaches an
 * AtypeEmployeeAnalysisConditionAction to two of them. InitializeAction first looks up every
 * control by its layout name, then casts the form's Action. Those controls are the two tree views,
 * the check boxes, the period drop-downs and date editors, the level inputs and the selection
 * list. Only the time-basis radio list and the OK button get handlers here, so any other response
 * these controls have is not set up in this method.
 */
namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
    using Galbenia.Windows.Controls;
    using System;

    public class AtypeEmployeeAnalysisConditionForm : Form
    {
        internal TreeView accountBook;
        internal Button btnAdd;
        internal Button btnSave;
        internal Button btnDelete;
        internal CheckBox chkInit;
        internal CheckBox chkDebit;
        internal CheckBox chkLend;
        internal CheckBox chkBalance;
        internal RadioButtonList rblTimeBy;
        internal VPanel pnlPeriod;
        internal DropDownEdit cmbBeginPeriod;
        internal DropDownEdit cmbEndPeriod;
        internal VPanel pnlDate;
        internal DateEdit edtBeginDate;
        internal DateEdit edtEndDate;
        internal CheckBox chkUnAccountVoucher;
        internal DropDownEdit cmbLevel;
        internal SpinEdit edtLevel;
        internal TreeView tvXtype;
        internal Button btnSelect;
        internal Button btnRemove;
        internal Button btnSelectAll;
        internal Button btnRemoveAll;
        internal ListBox lbSelected;
        internal Button btnOK;

        /// <summary>
        /// DebuggerNonUserCode lets a debugger with Just My Code turned on step over this lookup
        /// and wiring.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.accountBook = this.GetControl<TreeView>("accountBook");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnSave = this.GetControl<Button>("btnSave");
            this.btnDelete = this.GetControl<Button>("btnDelete");
            this.chkInit = this.GetControl<CheckBox>("chkInit");
            this.chkDebit = this.GetControl<CheckBox>("chkDebit");
            this.chkLend = this.GetControl<CheckBox>("chkLend");
            this.chkBalance = this.GetControl<CheckBox>("chkBalance");
            // rblTimeBy, pnlPeriod and pnlDate are all fetched before the Change handler is
            // attached below, so every field is set by the time that handler first runs.
            this.rblTimeBy = this.GetControl<RadioButtonList>("rblTimeBy");
            this.pnlPeriod = this.GetControl<VPanel>("pnlPeriod");
            this.cmbBeginPeriod = this.GetControl<DropDownEdit>("cmbBeginPeriod");
            this.cmbEndPeriod = this.GetControl<DropDownEdit>("cmbEndPeriod");
            this.pnlDate = this.GetControl<VPanel>("pnlDate");
            this.edtBeginDate = this.GetControl<DateEdit>("edtBeginDate");
            this.edtEndDate = this.GetControl<DateEdit>("edtEndDate");
            this.chkUnAccountVoucher = this.GetControl<CheckBox>("chkUnAccountVoucher");
            this.cmbLevel = this.GetControl<DropDownEdit>("cmbLevel");
            this.edtLevel = this.GetControl<SpinEdit>("edtLevel");
            this.tvXtype = this.GetControl<TreeView>("tvXtype");
            this.btnSelect = this.GetControl<Button>("btnSelect");
            this.btnRemove = this.GetControl<Button>("btnRemove");
            this.btnSelectAll = this.GetControl<Button>("btnSelectAll");
            this.btnRemoveAll = this.GetControl<Button>("btnRemoveAll");
            this.lbSelected = this.GetControl<ListBox>("lbSelected");
            this.btnOK = this.GetControl<Button>("btnOK");
            // The cast requires an AtypeEmployeeAnalysisConditionAction. Any other Action type
            // throws an InvalidCastException and leaves both handlers unattached.
            AtypeEmployeeAnalysisConditionAction action = ((AtypeEmployeeAnalysisConditionAction)(this.Action));
            this.rblTimeBy.Change += new System.EventHandler(action.rblTimeBy_Change);
            this.btnOK.Click += new System.EventHandler(action.OK_Click);
        }
    }
}
