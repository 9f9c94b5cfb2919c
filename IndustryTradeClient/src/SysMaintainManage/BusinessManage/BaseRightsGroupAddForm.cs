/*
 * Binds a small form to BaseRightsGroupAddAction: InitializeAction looks up a GroupName text box,
 * a Comment memo and two buttons by name, then hooks key presses on GroupName and the two button
 * clicks to the action.
 */
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
	using Galbenia.Windows.Controls;
	using Galbenia.Windows;
	using System;

	public class BaseRightsGroupAddForm : Galbenia.Windows.Controls.Form
	{
		#region Control Variables
		internal Galbenia.Windows.Controls.TextEdit GroupName;
		internal Galbenia.Windows.Controls.MemoEdit Comment;
		#endregion

		protected override void InitializeAction()
		{
			GroupName = base.GetControl<Galbenia.Windows.Controls.TextEdit>("GroupName");
			Comment = base.GetControl<Galbenia.Windows.Controls.MemoEdit>("Comment");
			// The two buttons are not kept in fields; any other code needing them must look them
			// up again by name.
			Galbenia.Windows.Controls.Button _button1 = base.GetControl<Galbenia.Windows.Controls.Button>("__button1");
			Galbenia.Windows.Controls.Button _button2 = base.GetControl<Galbenia.Windows.Controls.Button>("__button2");
			// The cast throws InvalidCastException if the form's Action is another type.
			BaseRightsGroupAddAction action = (BaseRightsGroupAddAction)this.Action;
			GroupName.KeyPress += action.OnKeyPress;
			_button1.Click += action.DoOK;
			_button2.Click += action.DoClose;
		}
	}
}
