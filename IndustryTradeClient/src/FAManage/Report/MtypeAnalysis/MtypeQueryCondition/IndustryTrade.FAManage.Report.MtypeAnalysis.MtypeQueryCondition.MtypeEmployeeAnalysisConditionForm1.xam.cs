/*
 * Looks up the employee analysis condition form's controls by name and stores each in a typed
 * field. These are: an accountBook tree with add, save and delete buttons; an edtAtype selector;
 * four amount check boxes; a rblTimeBy choice with period and date panels; level controls; a
 * tvXtype tree with select and remove buttons feeding lbSelected; and btnOk. InitializeAction
 * subscribes no events, so none of these controls gets a handler from this class. Warning 1591 is
 * suppressed for the whole class so its undocumented internal fields raise no compiler warnings.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition {
    
    
    /// <summary>
    /// MtypeEmployeeAnalysisConditionForm
    /// </summary>
    public class MtypeEmployeeAnalysisConditionForm : Galbenia.Windows.Controls.Form {
        
        /// <summary>
        /// accountBook is a TreeView. btnAdd, btnSave and btnDelete are declared directly after it.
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
        
        /// <summary>
        /// rblTimeBy sits beside two VPanels. pnlPeriod holds the cmbBeginPeriod and cmbEndPeriod
        /// drop-downs, and pnlDate holds the edtBeginDate and edtEndDate date editors.
        /// </summary>
        internal Galbenia.Windows.Controls.RadioButtonList rblTimeBy;
        
        internal Galbenia.Windows.Controls.VPanel pnlPeriod;
        
        internal Galbenia.Windows.Controls.DropDownEdit cmbBeginPeriod;
        
        internal Galbenia.Windows.Controls.DropDownEdit cmbEndPeriod;
        
        internal Galbenia.Windows.Controls.VPanel pnlDate;
        
        internal Galbenia.Windows.Controls.DateEdit edtBeginDate;
        
        internal Galbenia.Windows.Controls.DateEdit edtEndDate;
        
        internal Galbenia.Windows.Controls.CheckBox chkUnAccountVoucher;
        
        /// <summary>
        /// Two level controls are kept: cmbLevel as a DropDownEdit and edtLevel as a SpinEdit.
        /// </summary>
        internal Galbenia.Windows.Controls.DropDownEdit cmbLevel;
        
        internal Galbenia.Windows.Controls.SpinEdit edtLevel;
        
        /// <summary>
        /// tvXtype, the four select and remove buttons and lbSelected are fetched as a group. No
        /// handler connects them in this method.
        /// </summary>
        internal Galbenia.Windows.Controls.TreeView tvXtype;
        
        internal Galbenia.Windows.Controls.Button btnSelect;
        
        internal Galbenia.Windows.Controls.Button btnRemove;
        
        internal Galbenia.Windows.Controls.Button btnSelectAll;
        
        internal Galbenia.Windows.Controls.Button btnRemoveAll;
        
        internal Galbenia.Windows.Controls.ListBox lbSelected;
        
        internal Galbenia.Windows.Controls.Button btnOk;

        /// <summary>
        /// Assigns every field in declaration order by calling GetControl with a name string equal
        /// to the field name. Renaming a field without renaming the control, or the reverse, breaks
        /// the lookup.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
			this.accountBook = this.GetControl<Galbenia.Windows.Controls.TreeView>("accountBook");
			this.btnAdd = this.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
			this.btnSave = this.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
			this.btnDelete = this.GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
			this.edtAtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAtype");
			this.chkInit = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkInit");
			this.chkDebit = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkDebit");
			this.chkLend = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkLend");
			this.chkBalance = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkBalance");
			this.rblTimeBy = this.GetControl<Galbenia.Windows.Controls.RadioButtonList>("rblTimeBy");
			this.pnlPeriod = this.GetControl<Galbenia.Windows.Controls.VPanel>("pnlPeriod");
			this.cmbBeginPeriod = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbBeginPeriod");
			this.cmbEndPeriod = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbEndPeriod");
			this.pnlDate = this.GetControl<Galbenia.Windows.Controls.VPanel>("pnlDate");
			this.edtBeginDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBeginDate");
			this.edtEndDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtEndDate");
			this.chkUnAccountVoucher = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkUnAccountVoucher");
			this.cmbLevel = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbLevel");
			this.edtLevel = this.GetControl<Galbenia.Windows.Controls.SpinEdit>("edtLevel");
			this.tvXtype = this.GetControl<Galbenia.Windows.Controls.TreeView>("tvXtype");
			this.btnSelect = this.GetControl<Galbenia.Windows.Controls.Button>("btnSelect");
			this.btnRemove = this.GetControl<Galbenia.Windows.Controls.Button>("btnRemove");
			this.btnSelectAll = this.GetControl<Galbenia.Windows.Controls.Button>("btnSelectAll");
			this.btnRemoveAll = this.GetControl<Galbenia.Windows.Controls.Button>("btnRemoveAll");
			this.lbSelected = this.GetControl<Galbenia.Windows.Controls.ListBox>("lbSelected");
			this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            // The cast still requires Action to be a MtypeEmployeeAnalysisConditionAction. Any
            // other type throws InvalidCastException when the form initializes.
            MtypeEmployeeAnalysisConditionAction action = ((MtypeEmployeeAnalysisConditionAction)(this.Action));
        }
    }
}

#pragma warning restore 1591
