/*
 * Binds a condition dialog's controls to fields. These include an account tree, a type selector,
 * several check boxes, period drop-downs and date editors in two panels, level controls, and a
 * tree and a list box with four move buttons. InitializeAction looks up every control by a string
 * key equal to its field name and stores it in an internal field, which any type in the same
 * assembly can reach. It then casts Action to EmployeeMtypeAnalysisConditionAction. No event is
 * subscribed in this method.
 */
namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    public class EmployeeMtypeAnalysisConditionForm : Galbenia.Windows.Controls.Form
    {
#pragma warning disable 1591
        /// <summary>
        /// Each field name here is also the key passed to GetControl below, so a field and its
        /// layout control must be renamed together.
        /// </summary>
        internal Galbenia.Windows.Controls.TreeView accountBook;
        internal Galbenia.Windows.Controls.Button btnAdd;
        internal Galbenia.Windows.Controls.Button btnSave;
        internal Galbenia.Windows.Controls.Button btnDelete;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAtype;
        internal Galbenia.Windows.Controls.CheckBox chkInit;
        internal Galbenia.Windows.Controls.CheckBox chkDebit;
        internal Galbenia.Windows.Controls.CheckBox chkLend;
        internal Galbenia.Windows.Controls.CheckBox chkBalance;
        internal Galbenia.Windows.Controls.RadioButtonList rblTimeBy;
        /// <summary>
        /// pnlPeriod and pnlDate are stored as panels in their own right, apart from the editors
        /// listed after each of them.
        /// </summary>
        internal Galbenia.Windows.Controls.VPanel pnlPeriod;
        internal Galbenia.Windows.Controls.DropDownEdit cmbBeginPeriod;
        internal Galbenia.Windows.Controls.DropDownEdit cmbEndPeriod;
        internal Galbenia.Windows.Controls.VPanel pnlDate;
        internal Galbenia.Windows.Controls.DateEdit edtBeginDate;
        internal Galbenia.Windows.Controls.DateEdit edtEndDate;
        internal Galbenia.Windows.Controls.CheckBox chkUnAccountVoucher;
        /// <summary>
        /// cmbLevel and edtLevel are two separate controls of different kinds, a drop-down and a
        /// spin editor.
        /// </summary>
        internal Galbenia.Windows.Controls.DropDownEdit cmbLevel;
        internal Galbenia.Windows.Controls.SpinEdit edtLevel;
        /// <summary>
        /// tvXtype and lbSelected are stored together with the four buttons listed between them; no
        /// click handler links those buttons to either control in this method.
        /// </summary>
        internal Galbenia.Windows.Controls.TreeView tvXtype;
        internal Galbenia.Windows.Controls.Button btnSelect;
        internal Galbenia.Windows.Controls.Button btnRemove;
        internal Galbenia.Windows.Controls.Button btnSelectAll;
        internal Galbenia.Windows.Controls.Button btnRemoveAll;
        internal Galbenia.Windows.Controls.ListBox lbSelected;
        internal Galbenia.Windows.Controls.Button btnOk;
#pragma warning restore 1591
        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            // Lookups run in field order, and each uses the field's own name as its key.
            accountBook = base.GetControl<Galbenia.Windows.Controls.TreeView>("accountBook");
            btnAdd = base.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            btnSave = base.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            btnDelete = base.GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
            edtAtype = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAtype");
            chkInit = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkInit");
            chkDebit = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkDebit");
            chkLend = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkLend");
            chkBalance = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkBalance");
            rblTimeBy = base.GetControl<Galbenia.Windows.Controls.RadioButtonList>("rblTimeBy");
            pnlPeriod = base.GetControl<Galbenia.Windows.Controls.VPanel>("pnlPeriod");
            cmbBeginPeriod = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbBeginPeriod");
            cmbEndPeriod = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbEndPeriod");
            pnlDate = base.GetControl<Galbenia.Windows.Controls.VPanel>("pnlDate");
            edtBeginDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBeginDate");
            edtEndDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtEndDate");
            chkUnAccountVoucher = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkUnAccountVoucher");
            cmbLevel = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbLevel");
            edtLevel = base.GetControl<Galbenia.Windows.Controls.SpinEdit>("edtLevel");
            tvXtype = base.GetControl<Galbenia.Windows.Controls.TreeView>("tvXtype");
            btnSelect = base.GetControl<Galbenia.Windows.Controls.Button>("btnSelect");
            btnRemove = base.GetControl<Galbenia.Windows.Controls.Button>("btnRemove");
            btnSelectAll = base.GetControl<Galbenia.Windows.Controls.Button>("btnSelectAll");
            btnRemoveAll = base.GetControl<Galbenia.Windows.Controls.Button>("btnRemoveAll");
            lbSelected = base.GetControl<Galbenia.Windows.Controls.ListBox>("lbSelected");
            btnOk = base.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            // The cast throws InvalidCastException unless Action is an
            // EmployeeMtypeAnalysisConditionAction, so the form opens only with that action behind
            // it.
            IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.EmployeeMtypeAnalysisConditionAction action = ((IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.EmployeeMtypeAnalysisConditionAction)(this.Action));
        }
    }
}
