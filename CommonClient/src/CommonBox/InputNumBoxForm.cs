/*
 * Binds the number-input dialog's label, number editor and two buttons to fields and hands both
 * button clicks to InputNumBoxAction. The handlers are attached only after every control has been
 * looked up. The cast requires the form's action to be an InputNumBoxAction.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;


namespace CommonClient.CommonBox
{
    /// <summary>
    /// InputNumBoxForm
    /// </summary>
    public class InputNumBoxForm : Galbenia.Windows.Controls.Form
    {
        internal Label lbInput;
        internal NumberEdit edtInput;
        internal Button btnOK;
        internal Button btnCancel;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.lbInput = base.GetControl<Galbenia.Windows.Controls.Label>("lbInput");
            this.edtInput = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtInput");
            this.btnOK = base.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = base.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
            // Cancel here is a plain Button rather than a CancelButton, so DobtnCancelClick alone
            // decides what a click on it does.
            InputNumBoxAction Action = ((InputNumBoxAction)(this.Action));
            this.btnOK.Click += new System.EventHandler(Action.DobtnOKClick);
            this.btnCancel.Click += new System.EventHandler(Action.DobtnCancelClick);
        }
    }
}
