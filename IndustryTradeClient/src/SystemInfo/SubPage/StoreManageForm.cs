/*
 * Looks up three image buttons by name and sends a click on any of them to the one
 * StoreManageAction.DoClick handler; each local name runs one behind its control name.
 */
using System;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SystemInfo.SubPage
{
	public class StoreManageForm : Form
	{

		protected override void InitializeAction()
		{
			ImageButton __imageButton = base.GetControl<ImageButton>("__imageButton1");
			ImageButton __imageButton1 = base.GetControl<ImageButton>("__imageButton2");
			ImageButton __imageButton2 = base.GetControl<ImageButton>("__imageButton3");
			var Action = (StoreManageAction) this.Action;
			__imageButton.Click += Action.DoClick;
			__imageButton1.Click += Action.DoClick;
			__imageButton2.Click += Action.DoClick;
		}
	}
}
