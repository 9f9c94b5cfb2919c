/*
 * Looks up the check-out form's controls by name and stores them in typed fields, then connects
 * the OK button's click to the form's CheckOutAction. Warning 1591 is turned off so the public
 * class and its internal fields need no XML doc comments. It is turned back on at the end of the
 * file.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.FAManage.BusinessManage {
    
    
    /// <summary>
    /// CheckOutForm
    /// </summary>
    public class CheckOutForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.Label lblHint;
        
        internal Galbenia.Windows.Controls.Label lblPeriod;
        
        internal Galbenia.Windows.Controls.Label lblRedHint;
        
        internal Galbenia.Windows.Controls.Button btnOk;
        
        internal Galbenia.Windows.Controls.CancelButton btnCancel;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
			this.lblHint = this.GetControl<Galbenia.Windows.Controls.Label>("lblHint");
			this.lblPeriod = this.GetControl<Galbenia.Windows.Controls.Label>("lblPeriod");
			this.lblRedHint = this.GetControl<Galbenia.Windows.Controls.Label>("lblRedHint");
			this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
			this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CancelButton>("btnCancel");
            // The cast throws InvalidCastException unless Action is a CheckOutAction, so the form
            // must be paired with that action type.
            CheckOutAction action = ((CheckOutAction)(this.Action));
			// Only btnOk gets a handler here; btnCancel and the three labels are looked up but not
			// subscribed.
			this.btnOk.Click += new System.EventHandler(action.btnOk_Click);
        }
    }
}

#pragma warning restore 1591
