/*
 * Looks up a hidden field, a list box and OK/Cancel buttons by name and stores them in typed
 * fields. It then casts the shared base action to CopyActionConfigAction and routes five events to
 * it: the form's own Loading event, single and double clicks on the list, and the two button
 * clicks.
 */
using System;
using System.ServiceModel;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.ReportManage.Report
{
	public class CopyActionConfigForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.HiddenField retItem;
		internal Galbenia.Windows.Controls.ListBox vchlist;
		internal Galbenia.Windows.Controls.Button btnOk;
		internal Galbenia.Windows.Controls.Button btnCancel;

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
			this.retItem = base.GetControl<Galbenia.Windows.Controls.HiddenField>("retItem");
			this.vchlist = base.GetControl<Galbenia.Windows.Controls.ListBox>("vchlist");
			this.btnOk = base.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
			this.btnCancel = base.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");

			CopyActionConfigAction action = (CopyActionConfigAction)base.Action;



			//UI control events
			this.Loading += new System.EventHandler(action.DoLoad);
			this.vchlist.Click += new System.EventHandler(action.ListItemClick);
			// Single and double clicks on vchlist go to different action methods, ListItemClick
			// and DblClick.
			this.vchlist.DoubleClick += new System.EventHandler(action.DblClick);
			this.btnOk.Click += new System.EventHandler(action.BtnOkClick);
			this.btnCancel.Click += new System.EventHandler(action.BtnCancelClick);

		}
	}
}
