/*
 * Binds a logon settings dialog to DalteLinAutoLogonConfigAction. InitializeAction looks up the
 * address, host and password editors, the remote checkbox and the OK button by name. It then
 * attaches Click handlers only to the checkbox and the OK button, so the three editors raise
 * nothing here.
 */
using System;
using System.ServiceModel;
using IndustryTradeServer.SystemInfo;

namespace IndustryTradeClient.SystemInfo
{
	/// <summary>
	/// Logon settings for the report server: address, host, password and a remote checkbox.
	/// </summary>
	public class DalteLinAutoLogonConfigForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.TextEdit txtIP;
		internal Galbenia.Windows.Controls.TextEdit txtHost;
		internal Galbenia.Windows.Controls.PasswordEdit txtPassWord;
		internal Galbenia.Windows.Controls.CheckBox chkBRemote;
		internal Galbenia.Windows.Controls.Button btnOk;

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
			this.txtIP = base.GetControl<Galbenia.Windows.Controls.TextEdit>("txtIP");
			this.txtHost = base.GetControl<Galbenia.Windows.Controls.TextEdit>("txtHost");
			this.txtPassWord = base.GetControl<Galbenia.Windows.Controls.PasswordEdit>("txtPassWord");
			this.chkBRemote = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkBRemote");
			this.btnOk = base.GetControl<Galbenia.Windows.Controls.Button>("btnOk");

			DalteLinAutoLogonConfigAction action = (DalteLinAutoLogonConfigAction)base.Action;



			//UI control events
			this.chkBRemote.Click += new System.EventHandler(action.DockbRemoteClick);
			// The OK handler is btnOkClick, named unlike DockbRemoteClick. Each name must match
			// the action member exactly.
			this.btnOk.Click += new System.EventHandler(action.btnOkClick);

		}
	}
}
