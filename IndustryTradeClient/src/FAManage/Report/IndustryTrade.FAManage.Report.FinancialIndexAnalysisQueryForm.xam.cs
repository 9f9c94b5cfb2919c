/*
 * Looks up the financial index query form's two drop-downs, note label and two buttons by name. It
 * then connects the condition drop-down's Change event and both buttons' clicks to a
 * FinancialIndexAnalysisQueryAction taken from the form's Action property. edtSetValue and
 * lbShowNote are looked up but get no handler here.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.FAManage.Report {
    
    
    /// <summary>
    /// FinancialIndexAnalysisQueryForm
    /// </summary>
    public class FinancialIndexAnalysisQueryForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.DropDownEdit edtSetCondition;
        
        internal Galbenia.Windows.Controls.DropDownEdit edtSetValue;
        
        internal Galbenia.Windows.Controls.Label lbShowNote;
        
        internal Galbenia.Windows.Controls.Button btnSet;
        
        internal Galbenia.Windows.Controls.Button btnOk;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
			this.edtSetCondition = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("edtSetCondition");
			this.edtSetValue = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("edtSetValue");
			this.lbShowNote = this.GetControl<Galbenia.Windows.Controls.Label>("lbShowNote");
			this.btnSet = this.GetControl<Galbenia.Windows.Controls.Button>("btnSet");
			this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            // Throws InvalidCastException if Action is not a FinancialIndexAnalysisQueryAction.
            FinancialIndexAnalysisQueryAction action = ((FinancialIndexAnalysisQueryAction)(this.Action));
			// Only edtSetCondition raises Change into the action; edits to edtSetValue are not
			// observed by any handler attached here.
			this.edtSetCondition.Change += new System.EventHandler(action.edtSetConditionChange);
			this.btnSet.Click += new System.EventHandler(action.btnSetClick);
			this.btnOk.Click += new System.EventHandler(action.btnOkClick);
        }
    }
}

#pragma warning restore 1591
