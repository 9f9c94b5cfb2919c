using System;
using System.Windows;
using Galbenia.Windows.Controls;


namespace IndustryTradeClient.SystemInfo.SubPage
{
	public class ExpenseManageForm : global::Galbenia.Windows.Controls.Form
	{
		[global::System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
    Galbenia.Windows.Controls.ImageButton __imageButton1 = base.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton1");
    Galbenia.Windows.Controls.ImageButton __imageButton2 = base.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton2");
    ExpenseManageAction action = (ExpenseManageAction)this.Action;
    __imageButton1.Click += new System.EventHandler(action.DoClick);
    __imageButton2.Click += new System.EventHandler(action.DoClick);
		}           
	}
}
