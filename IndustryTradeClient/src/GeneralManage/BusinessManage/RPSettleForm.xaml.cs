/*
 * Connects a settle dialog to its RPSettleAction. InitializeAction stores the settle-date editor
 * in a field, looks up two buttons by their generated names, and routes the date's Change event
 * and the buttons' clicks to the action.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
	public class RPSettleForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.DateEdit settleDate;

		protected override void InitializeAction()
		{
            settleDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("settleDate");
            // Both buttons live only in local variables, so no field refers to them after this
            // method returns; only the handlers attached below link them to the action.
            Galbenia.Windows.Controls.Button settleButton = base.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            Galbenia.Windows.Controls.Button cancelButton = base.GetControl<Galbenia.Windows.Controls.Button>("__button2");

            RPSettleAction action = (RPSettleAction)this.Action;
            settleDate.Change += action.OnSettleDateChange;
            settleButton.Click += action.OnSettleClick;
            cancelButton.Click += action.OnCancelClick;
		}
	}
}
