/*
 * Wires a small print-settings dialog: four check boxes and a number editor are stored as fields,
 * and two buttons kept only as locals send OK and close clicks to AtypePrintConfigAction.
 */
using System;
using Carpa;
using Galbenia.Windows;
using Galbenia.Windows.Controls;

using System.Windows;
using IndustryTradeClient.FAManage.BusinessManage;

namespace IndustryTradeClient.GeneralManage.BusinessManage {
	public class AtypePrintConfigForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.CheckBox cNext;
		internal Galbenia.Windows.Controls.CheckBox cNextTotal;
		internal Galbenia.Windows.Controls.CheckBox cBefore;
		internal Galbenia.Windows.Controls.CheckBox cBeforeTotal;
		internal Galbenia.Windows.Controls.NumberEdit eHow;

		///<summary>
		///Initializes the Action of this form.
		///</summary>
		[System.Diagnostics.DebuggerNonUserCode]
		protected override void InitializeAction() {
			this.cNext = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cNext");
			this.cNextTotal = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cNextTotal");
			this.cBefore = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cBefore");
			this.cBeforeTotal = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cBeforeTotal");
			this.eHow = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("eHow");
			// The two buttons live only in locals, so no code outside this method can reach them
			// after it returns.
			Galbenia.Windows.Controls.Button button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
			Galbenia.Windows.Controls.Button button2 = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
			
			// The cast throws InvalidCastException if Action is of another type.
			var thisAction = (AtypePrintConfigAction)base.Action;
			
			// button1 confirms through DoOkClick, and button2 closes through DoCloseClick.
			button1.Click += new System.EventHandler(thisAction.DoOkClick);
			button2.Click += new System.EventHandler(thisAction.DoCloseClick);
        }
	}
}
