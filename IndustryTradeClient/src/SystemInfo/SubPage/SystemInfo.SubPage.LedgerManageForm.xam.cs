/*
 * Looks up five image buttons by name and wires their clicks to a LedgerManageAction taken from
 * the form's Action property. __imageButton1 goes to DoPZClick, while __imageButton2 to
 * __imageButton5 share DoClick and must be told apart through sender.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.SystemInfo.SubPage {
    
    
    /// <summary>
    /// LedgerManageForm
    /// </summary>
    public class LedgerManageForm : Galbenia.Windows.Controls.Form {

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
			Galbenia.Windows.Controls.ImageButton __imageButton1 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton1");
			Galbenia.Windows.Controls.ImageButton __imageButton2 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton2");
			Galbenia.Windows.Controls.ImageButton __imageButton3 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton3");
			Galbenia.Windows.Controls.ImageButton __imageButton4 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton4");
			Galbenia.Windows.Controls.ImageButton __imageButton5 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton5");
            // Throws InvalidCastException if Action is not a LedgerManageAction.
            LedgerManageAction action = ((LedgerManageAction)(this.Action));
			// Only the first button has its own handler; swapping its name with another button
			// would move that behavior.
			__imageButton1.Click += new System.EventHandler(action.DoPZClick);
			__imageButton2.Click += new System.EventHandler(action.DoClick);
			__imageButton3.Click += new System.EventHandler(action.DoClick);
			__imageButton4.Click += new System.EventHandler(action.DoClick);
			__imageButton5.Click += new System.EventHandler(action.DoClick);
        }
    }
}

#pragma warning restore 1591
