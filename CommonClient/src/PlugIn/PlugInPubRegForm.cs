/*
 * Binds the registration dialog's three input fields and two buttons by name and sends the button
 * clicks to PlugInPubRegAction, which reads the fields directly. The cast requires Action to be
 * that type.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.PlugIn
{
    public class PlugInPubRegForm : Form
    {
        internal TextEdit teDogNo;
        internal TextEdit teMobile;
        internal MemoEdit meKeyNo;
        internal Button btnOk;
        internal Button btnClose;

        protected override void InitializeAction()
        {
            teDogNo = GetControl<TextEdit>("teDogNo");
            teMobile = GetControl<TextEdit>("teMobile");
            meKeyNo = GetControl<MemoEdit>("meKeyNo");
            btnOk = GetControl<Button>("btnOk");
            btnClose = GetControl<Button>("btnClose");
            PlugInPubRegAction action = (PlugInPubRegAction)Action;
            btnOk.Click += new EventHandler(action.DobtnOkClick);
            btnClose.Click += new EventHandler(action.DobtnCloseClick);
        }
    }
}
