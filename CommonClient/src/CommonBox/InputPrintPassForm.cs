/*
 * Binds the print-password dialog's password editor and its two buttons, and routes their clicks
 * to InputPrintPassAction. OK goes to btnOKClick. Cancel goes to DoCloseCheck, so dismissing the
 * dialog passes through that method of the action.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;


namespace CommonClient.CommonBox
{
    /// <summary>
    /// InputPrintPassForm
    /// </summary>
    public class InputPrintPassForm : Galbenia.Windows.Controls.Form
    {
        internal PasswordEdit edtPrintPsw;
        internal Button btnOK;
        internal Button btnCancel;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.edtPrintPsw = base.GetControl<Galbenia.Windows.Controls.PasswordEdit>("edtPrintPsw");
            this.btnOK = base.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = base.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
            // The cast throws if the form was built with an action of another type.
            InputPrintPassAction Action = ((InputPrintPassAction)(this.Action));
            this.btnOK.Click += new System.EventHandler(Action.btnOKClick);
            this.btnCancel.Click += new System.EventHandler(Action.DoCloseCheck);
        }
    }
}
