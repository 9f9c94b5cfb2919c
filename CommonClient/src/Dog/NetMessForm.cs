/*
 * Connects the dialog's message label and two buttons to the matching NetMessAction handlers when
 * the form sets up its action.
 */
using Galbenia.Windows.Controls;

namespace CommonClient.Dog
{
    public class NetMessForm : Form
    {
        protected override void InitializeAction()
        {
            Label MessageLable = GetControl<Label>("__label1");
            Button OKBtn = GetControl<Button>("__button1");
            Button CloseBtn = GetControl<Button>("__button2");

            NetMessAction classAction = (NetMessAction)Action;
            MessageLable.Click += classAction.DoNotNetClick;
            OKBtn.Click += classAction.DoOkClick;
            CloseBtn.Click += classAction.DoCloseClick;
        }
    }
}
