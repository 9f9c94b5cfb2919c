/*
 * Binds the hidden selected-value field, the radio list and the two buttons of a single-choice
 * box, then sends the OK and Cancel clicks to the form's MultiRadioBoxAction to confirm or drop
 * the choice.
 */
using System;
using System.Diagnostics;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

namespace CommonClient.CommonBox
{

    public class MultiRadioBoxForm : Form
    {
        internal HiddenField lbSelectedValue;
        internal RadioButtonList rbList;
        internal Button btnOk;
        internal Button btnCancel;
        [DebuggerNonUserCode]
		protected override void InitializeAction()
		{
            lbSelectedValue = GetControl<HiddenField>("lbSelectedValue");
            rbList = GetControl<RadioButtonList>("rbList");
            btnOk = GetControl<Button>("btnOk");
            btnCancel = GetControl<Button>("btnCancel");
			// The cast fails unless the form was opened with a MultiRadioBoxAction.
			MultiRadioBoxAction multiRadioBoxAction = (MultiRadioBoxAction) Action;
            btnOk.Click += new EventHandler(multiRadioBoxAction.doConfirm);
            btnCancel.Click += new EventHandler(multiRadioBoxAction.doCancel);
		}
    }
}
