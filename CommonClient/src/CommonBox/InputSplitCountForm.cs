/*
 * Binds the count edit and the two buttons from the layout and wires their clicks to
 * InputSplitCountAction, which checks the count in btnOKClick.
 */
using System;
using Galbenia.Windows.Controls;

namespace CommonClient.CommonBox
{
    public class InputSplitCountForm : Galbenia.Windows.Controls.Form
    {
        internal NumberEdit edtCount;
        internal Button btnOK;
        internal CancelButton btnCancel;

        protected override void InitializeAction()
        {
            edtCount = base.GetControl<NumberEdit>("edtCount");
            btnOK = base.GetControl<Button>("btnOK");
            btnCancel = base.GetControl<CancelButton>("btnCancel");

            InputSplitCountAction action = (InputSplitCountAction)base.Action;
            this.btnOK.Click += new EventHandler(action.btnOKClick);
            this.btnCancel.Click += new EventHandler(action.btnCancelClick);
        }
    }
}
