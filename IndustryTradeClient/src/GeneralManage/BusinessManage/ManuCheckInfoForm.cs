/*
 * Looks up four number edits, a label and an OK button by name into internal fields, which code in
 * the same assembly can read; the button's Click, sent to ManuCheckInfoAction.BtnOKClick, is the
 * only event attached here.
 */
using System;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
	public class ManuCheckInfoForm : Form
	{

		internal NumberEdit dailyDebit;

		internal NumberEdit dailyLend;

		internal NumberEdit checkLend;

		internal NumberEdit checkDebit;

		internal Label memoLabal;

		internal Button btnOK;

		protected override void InitializeAction()
		{
           this.dailyDebit = base.GetControl<NumberEdit>("dailyDebit");
            this.dailyLend = base.GetControl<NumberEdit>("dailyLend");
            this.checkLend = base.GetControl<NumberEdit>("checkLend");
            this.checkDebit = base.GetControl<NumberEdit>("checkDebit");
            this.memoLabal = base.GetControl<Label>("memoLabal");
            this.btnOK = base.GetControl<Button>("btnOK");
            var Action = (ManuCheckInfoAction) this.Action;
			this.btnOK.Click += Action.BtnOKClick;
		}
	}
}
