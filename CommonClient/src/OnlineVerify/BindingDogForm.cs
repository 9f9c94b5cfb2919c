/*
 * Looks up the form's five named controls in its loaded layout. It then routes dog-number key
 * presses and both button clicks to the form's BindingDogAction, which holds all the behaviour.
 */
using System;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Net;
using CommonServer.OnlineVerify.Proxy;

namespace CommonClient.OnlineVerify
{
    /// <summary>
    /// 绑定加密锁窗体
    /// </summary>
    public class BindingDogForm : Form
    {
    	internal Galbenia.Windows.Controls.VPanel pnlDogInfo;
		internal Galbenia.Windows.Controls.TextEdit edtDogNo;
		internal Galbenia.Windows.Controls.TextEdit edtVerificaCode;
		internal Galbenia.Windows.Controls.Button btnOk;
		internal Galbenia.Windows.Controls.Button btnClose;
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override void InitializeAction() {
			// Controls are found by the names used in the layout, so renaming one there needs the
			// same string change here.
			this.pnlDogInfo = base.GetControl<Galbenia.Windows.Controls.VPanel>("pnlDogInfo");
			this.edtDogNo = base.GetControl<Galbenia.Windows.Controls.TextEdit>("edtDogNo");
			this.edtVerificaCode = base.GetControl<Galbenia.Windows.Controls.TextEdit>("edtVerificaCode");
			this.btnOk = base.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
			this.btnClose = base.GetControl<Galbenia.Windows.Controls.Button>("btnClose");
			// The cast requires this form's Action to be a BindingDogAction; any other action type
			// makes it throw InvalidCastException.
			BindingDogAction action = ((BindingDogAction)(this.Action));
			this.edtDogNo.KeyPress += new System.EventHandler<Galbenia.Windows.Controls.KeyPressEventArgs>(action.DoDogNoKeyPress);
			this.btnOk.Click += new System.EventHandler(action.DobtnOkClick);
			this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
		}
    }
}
