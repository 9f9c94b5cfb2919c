/*
 * Looks up a hidden query-parameter field and two buttons by name and stores them in typed fields.
 * It then sends the buttons' clicks to handlers on the form's FixedAssetDeDepreciationAction. The
 * form defines no handler logic of its own; it only connects controls to action methods.
 */
using System;
using System.ServiceModel;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.PAManage.BusinessManage
{
	public class FixedAssetDeDepreciationForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.HiddenField queryParams;
		internal Galbenia.Windows.Controls.Button ok;
		internal Galbenia.Windows.Controls.Button no;

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
			this.queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
			this.ok = base.GetControl<Galbenia.Windows.Controls.Button>("ok");
			this.no = base.GetControl<Galbenia.Windows.Controls.Button>("no");

			// The cast fails with InvalidCastException unless base.Action is a
			// FixedAssetDeDepreciationAction, so the form and its action type must be paired.
			FixedAssetDeDepreciationAction action = (FixedAssetDeDepreciationAction)base.Action;



			//UI control events
			this.ok.Click += new System.EventHandler(action.btnDoOk);
			// The subscriptions read ok and no, so the lookups above must run before them.
			this.no.Click += new System.EventHandler(action.btnDoCancel);

		}
	}
}
