/*
 * Wires a bank-bill entry dialog to BankBillAddAction. Six input controls and the OK and Cancel
 * buttons are stored as fields, and the date and amount editors report each edit to the action as
 * it happens.
 */
using System;
using Carpa;
using Galbenia.Windows;
using Galbenia.Windows.Controls;

using System.Windows;

namespace IndustryTradeClient.GeneralManage.BusinessManage {
	public class BankBillAddForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.TextEdit ticketno;
		internal Galbenia.Windows.Controls.XWSelectorEdit btype;
		internal Galbenia.Windows.Controls.DateEdit todate;
		internal Galbenia.Windows.Controls.NumberEdit total;
		internal Galbenia.Windows.Controls.TextEdit memo;
		internal Galbenia.Windows.Controls.CheckBox finishstatus;
		internal Galbenia.Windows.Controls.Button btnOK;
		internal Galbenia.Windows.Controls.Button btnCancel;

		///<summary>
		///Initializes the Action of this form.
		///</summary>
		[System.Diagnostics.DebuggerNonUserCode]
		protected override void InitializeAction() {
			// Each field name matches its lookup name, and every lookup precedes the subscriptions
			// that use that field.
			this.ticketno = this.GetControl<Galbenia.Windows.Controls.TextEdit>("ticketno");
			this.btype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("btype");
			this.todate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("todate");
			this.total = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("total");
			this.memo = this.GetControl<Galbenia.Windows.Controls.TextEdit>("memo");
			this.finishstatus = this.GetControl<Galbenia.Windows.Controls.CheckBox>("finishstatus");
			this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
			this.btnCancel = this.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
			var thisAction = (BankBillAddAction)base.Action;
			// Only todate and total get Change handlers; ticketno, btype, memo and finishstatus
			// get none, so no handler runs when they are edited.
			todate.Change += new System.EventHandler(thisAction.OnDateChange);
			total.Change += new System.EventHandler(thisAction.OnTotalChange);
			btnOK.Click += new System.EventHandler(thisAction.BtnOKClick);
			btnCancel.Click += new System.EventHandler(thisAction.BtnCancelClick);
        }
	}
}
