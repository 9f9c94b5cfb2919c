/*
 * Looks up the form's two text-edit controls by name and stores them in typed fields. It then
 * casts the form's action to InputOfterVoucherAction but attaches no event handlers.
 */
using System;
using System.ServiceModel;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.FAManage.BusinessManage
{
	public class InputOfterVoucherForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.TextEdit txtNumber;
		internal Galbenia.Windows.Controls.TextEdit txtExplain;

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
			this.txtNumber = base.GetControl<Galbenia.Windows.Controls.TextEdit>("txtNumber");
			this.txtExplain = base.GetControl<Galbenia.Windows.Controls.TextEdit>("txtExplain");

			// The explicit cast throws InvalidCastException if base.Action holds another type.
			InputOfterVoucherAction action = (InputOfterVoucherAction)base.Action;



		}
	}
}
