/*
 * Looks up four image buttons by name and connects all of their clicks to the single DoClick
 * handler of a WorkManageAction taken from the form's Action property. DoClick can only
 * distinguish them through its sender argument.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.SystemInfo.SubPage {
    
    
    /// <summary>
    /// WorkManageForm
    /// </summary>
    public class WorkManageForm : Galbenia.Windows.Controls.Form {

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
			Galbenia.Windows.Controls.ImageButton __imageButton1 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton1");
			Galbenia.Windows.Controls.ImageButton __imageButton2 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton2");
			Galbenia.Windows.Controls.ImageButton __imageButton3 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton3");
			Galbenia.Windows.Controls.ImageButton __imageButton4 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton4");
            // Throws InvalidCastException if Action is not a WorkManageAction.
            WorkManageAction action = ((WorkManageAction)(this.Action));
			__imageButton1.Click += new System.EventHandler(action.DoClick);
			__imageButton2.Click += new System.EventHandler(action.DoClick);
			__imageButton3.Click += new System.EventHandler(action.DoClick);
			__imageButton4.Click += new System.EventHandler(action.DoClick);
        }
    }
}

#pragma warning restore 1591
