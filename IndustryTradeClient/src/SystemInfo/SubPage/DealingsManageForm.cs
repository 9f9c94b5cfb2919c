/*
 * Binds eight image buttons on a sub-page to one click handler on the form's DealingsManageAction.
 * InitializeAction fetches each button by name and subscribes all of them to DoClick.
 */
using System;

using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    public class DealingsManageForm : Galbenia.Windows.Controls.Form
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {

            #region Control 初始化赋值....
			// Locals rather than fields: once InitializeAction returns, the form holds no
			// reference to these buttons beyond their event subscriptions.
			Galbenia.Windows.Controls.ImageButton __imageButton1;
			Galbenia.Windows.Controls.ImageButton __imageButton2;
			Galbenia.Windows.Controls.ImageButton __imageButton3;
			Galbenia.Windows.Controls.ImageButton __imageButton4;
			Galbenia.Windows.Controls.ImageButton __imageButton5;
			Galbenia.Windows.Controls.ImageButton __imageButton6;
			Galbenia.Windows.Controls.ImageButton __imageButton7;
			Galbenia.Windows.Controls.ImageButton __imageButton8;
					
            // Each string must equal the layout control's name, from __imageButton1 to
            // __imageButton8.
            __imageButton1 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton1");
            __imageButton2 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton2");
            __imageButton3 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton3");
            __imageButton4 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton4");
            __imageButton5 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton5");
            __imageButton6 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton6");
            __imageButton7 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton7");
            __imageButton8 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton8");

			// If Action is not a DealingsManageAction, this cast throws InvalidCastException
			// before any button is wired.
			DealingsManageAction action = ((DealingsManageAction)(this.Action));
            // One shared DoClick for all eight buttons, so the sender argument is the only way it
            // can tell which button was clicked.
            __imageButton1.Click += new System.EventHandler(action.DoClick);
            __imageButton2.Click += new System.EventHandler(action.DoClick);
            __imageButton3.Click += new System.EventHandler(action.DoClick);
            __imageButton4.Click += new System.EventHandler(action.DoClick);
            __imageButton5.Click += new System.EventHandler(action.DoClick);
            __imageButton6.Click += new System.EventHandler(action.DoClick);
            __imageButton7.Click += new System.EventHandler(action.DoClick);
            __imageButton8.Click += new System.EventHandler(action.DoClick);

            #endregion
        }
    }
}
