/*
 * Wires a purchase-entry dialog to CheckBuyAction. A selector, a drop-down, start and end text
 * boxes, a user text box and a date are stored as fields, and only the date and the two buttons
 * have handlers attached.
 */
using System;
using Carpa;
using Galbenia.Windows;
using Galbenia.Windows.Controls;

using System.Windows;
using System.Windows.Controls;

namespace IndustryTradeClient.GeneralManage.BusinessManage {
	public class CheckBuyForm : Galbenia.Windows.Controls.Form
	{
		/// <summary>
		/// Types are written with full Galbenia.Windows.Controls paths, so they never clash with
		/// same-named types such as Button in the imported System.Windows.Controls.
		/// </summary>
		internal Galbenia.Windows.Controls.XWSelectorEdit aTypeId;
		internal Galbenia.Windows.Controls.DropDownEdit checkType;
		internal Galbenia.Windows.Controls.TextEdit startNo;
		internal Galbenia.Windows.Controls.TextEdit endNo;
		internal Galbenia.Windows.Controls.TextEdit user;
		internal Galbenia.Windows.Controls.DateEdit buytime;
		internal Galbenia.Windows.Controls.Button btnOK;
		internal Galbenia.Windows.Controls.Button btnCancel;

		///<summary>
		///Initializes the Action of this form.
		///</summary>
		[System.Diagnostics.DebuggerNonUserCode]
		protected override void InitializeAction() {
			this.aTypeId = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("aTypeId");
			this.checkType = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("checkType");
			this.startNo = this.GetControl<Galbenia.Windows.Controls.TextEdit>("startNo");
			this.endNo = this.GetControl<Galbenia.Windows.Controls.TextEdit>("endNo");
			this.user = this.GetControl<Galbenia.Windows.Controls.TextEdit>("user");
			this.buytime = this.GetControl<Galbenia.Windows.Controls.DateEdit>("buytime");
			this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
			this.btnCancel = this.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
			// The cast throws InvalidCastException if Action is not a CheckBuyAction.
			var thisAction = (CheckBuyAction)base.Action;
			// Only buytime reports edits as they happen; the other inputs get no Change handler.
			buytime.Change += new System.EventHandler(thisAction.OnBuyTimeChange);
			btnOK.Click += new System.EventHandler(thisAction.BtnOKClick);
			btnCancel.Click += new System.EventHandler(thisAction.BtnCancelClick);
		}
	}
}
