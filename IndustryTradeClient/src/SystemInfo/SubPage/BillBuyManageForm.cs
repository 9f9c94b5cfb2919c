/*
 * Binds eight image buttons on a sub-page to one shared click handler on the form's
 * BillBuyManageAction. InitializeAction looks each button up by name, then subscribes them all to
 * DoClick.
 */
using System;

using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    public class BillBuyManageForm : Galbenia.Windows.Controls.Form
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {

            #region Control 初始化赋值....
			// The buttons are held in locals rather than fields, so the form keeps no reference to
			// them after InitializeAction; only their Click subscriptions remain.
			Galbenia.Windows.Controls.ImageButton __imageButton1;
			Galbenia.Windows.Controls.ImageButton __imageButton2;
			Galbenia.Windows.Controls.ImageButton __imageButton3;
			Galbenia.Windows.Controls.ImageButton __imageButton4;
			Galbenia.Windows.Controls.ImageButton __imageButton5;
			Galbenia.Windows.Controls.ImageButton __imageButton6;
			Galbenia.Windows.Controls.ImageButton __imageButton7;
			Galbenia.Windows.Controls.ImageButton __imageButton8;
					
            // Names must match the layout controls exactly, from __imageButton1 through
            // __imageButton8.
            __imageButton1 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton1");
            __imageButton2 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton2");
            __imageButton3 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton3");
            __imageButton4 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton4");
            __imageButton5 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton5");
            __imageButton6 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton6");
            __imageButton7 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton7");
            __imageButton8 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton8");

			// Direct cast: any other Action type throws InvalidCastException before the wiring
			// starts.
			BillBuyManageAction action = ((BillBuyManageAction)(this.Action));
            // All eight buttons share DoClick, so that handler can tell which button was pressed
            // only from its sender argument.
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
