/*
 * Binds the message dialog's image, label and two buttons by their GAML names and sends the OK and
 * close clicks to ShowMessageBoxAction.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using CommonServer.CommonBox.Proxy;

namespace CommonClient.CommonBox
{
    public class ShowMessageBoxForm : Form
    {
        internal Image imageMessage;
        internal Label lblMessage;
        internal Button btnOK;
        internal Button btnClose;

        #region 雺
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            imageMessage = GetControl<Image>("imageMessage");
            lblMessage = GetControl<Label>("lblMessage");
            btnOK = GetControl<Button>("btnOK");
            btnClose = GetControl<Button>("btnClose");

            // The cast requires the page's Action to be a ShowMessageBoxAction.
            ShowMessageBoxAction __bindObject = (ShowMessageBoxAction)Action;
            btnOK.Click += __bindObject.DoOK;
            btnClose.Click += __bindObject.DoClose;
        }
        #endregion
    }
}
