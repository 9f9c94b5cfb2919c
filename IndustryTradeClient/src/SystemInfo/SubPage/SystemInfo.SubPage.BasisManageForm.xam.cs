/*
 * Looks up fifteen image buttons by the names __imageButton1 to __imageButton15. It connects every
 * one of their Click events to the single DoClick handler of a BasisManageAction taken from the
 * form's Action property. The buttons are kept in local variables, not fields, so nothing else in
 * the class can reach them after initialization. Because one handler serves all fifteen, DoClick
 * can only tell which button was pressed through its sender argument.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.SystemInfo.SubPage {
    
    
    /// <summary>
    /// BasisManageForm
    /// </summary>
    public class BasisManageForm : Galbenia.Windows.Controls.Form {

        /// <summary>
        /// Adding a sixteenth button takes both a GetControl line with the exact name and a
        /// matching Click subscription. A lookup without a subscription leaves the button inert.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
			Galbenia.Windows.Controls.ImageButton __imageButton1 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton1");
			Galbenia.Windows.Controls.ImageButton __imageButton2 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton2");
			Galbenia.Windows.Controls.ImageButton __imageButton3 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton3");
			Galbenia.Windows.Controls.ImageButton __imageButton4 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton4");
			Galbenia.Windows.Controls.ImageButton __imageButton5 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton5");
			Galbenia.Windows.Controls.ImageButton __imageButton6 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton6");
			Galbenia.Windows.Controls.ImageButton __imageButton7 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton7");
			Galbenia.Windows.Controls.ImageButton __imageButton8 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton8");
			Galbenia.Windows.Controls.ImageButton __imageButton9 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton9");
			Galbenia.Windows.Controls.ImageButton __imageButton10 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton10");
			Galbenia.Windows.Controls.ImageButton __imageButton11 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton11");
			Galbenia.Windows.Controls.ImageButton __imageButton12 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton12");
			Galbenia.Windows.Controls.ImageButton __imageButton13 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton13");
			Galbenia.Windows.Controls.ImageButton __imageButton14 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton14");
			Galbenia.Windows.Controls.ImageButton __imageButton15 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton15");
            // Throws InvalidCastException unless Action is a BasisManageAction, before any button
            // is wired.
            BasisManageAction action = ((BasisManageAction)(this.Action));
			// Each subscription is a new delegate to the same method. Running InitializeAction
			// twice would make DoClick fire twice per click.
			__imageButton1.Click += new System.EventHandler(action.DoClick);
			__imageButton2.Click += new System.EventHandler(action.DoClick);
			__imageButton3.Click += new System.EventHandler(action.DoClick);
			__imageButton4.Click += new System.EventHandler(action.DoClick);
			__imageButton5.Click += new System.EventHandler(action.DoClick);
			__imageButton6.Click += new System.EventHandler(action.DoClick);
			__imageButton7.Click += new System.EventHandler(action.DoClick);
			__imageButton8.Click += new System.EventHandler(action.DoClick);
			__imageButton9.Click += new System.EventHandler(action.DoClick);
			__imageButton10.Click += new System.EventHandler(action.DoClick);
			__imageButton11.Click += new System.EventHandler(action.DoClick);
			__imageButton12.Click += new System.EventHandler(action.DoClick);
			__imageButton13.Click += new System.EventHandler(action.DoClick);
			__imageButton14.Click += new System.EventHandler(action.DoClick);
			// The last subscription closes the sequence: all fifteen buttons, from __imageButton1
			// to __imageButton15, now point to DoClick.
			__imageButton15.Click += new System.EventHandler(action.DoClick);
        }
    }
}

#pragma warning restore 1591
