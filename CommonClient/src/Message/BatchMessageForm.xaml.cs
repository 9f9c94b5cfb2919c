/*
 * Binds the batch message form's icon, memo and two buttons to fields and sends the OK and close
 * clicks to a BatchMessageAction; imgIcon and MsgMemo are only looked up, not wired.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;

namespace CommonClient.Message
{
	public class BatchMessageForm : Form
    {
        internal Image imgIcon;
        internal MemoEdit MsgMemo;
        internal Button btnOk;
        internal Button btnClose;

        protected override void InitializeAction()
        {
            this.imgIcon = this.GetControl<Image>("imgIcon");
            this.MsgMemo = this.GetControl<MemoEdit>("MsgMemo");
            this.btnOk  = this.GetControl<Button>("btnOk");
            this.btnClose = this.GetControl<Button>("btnClose");

            // Throws InvalidCastException if Action is of another type, before either handler is
            // attached.
            BatchMessageAction action = (BatchMessageAction)this.Action;
            this.btnOk.Click += new EventHandler( action.DobtnOkClick );
            this.btnClose.Click += new EventHandler(action.DobtnCloseClick);
        }
	}

}
