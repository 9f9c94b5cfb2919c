/*
 * Binds the four number editors and two buttons from the markup to fields, then sends the OK click
 * to the form's iniArApEditAction. The cancel button gets no handler here.
 */
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.CAManage.IniData
{
    public class iniArApEditForm : Form
    {
        internal NumberEdit edtTotal;
        internal NumberEdit edtPreTotal;
        internal NumberEdit edtWeiWaiTotal;
        internal NumberEdit edtWeiWaiPreTotal;
        internal Button btnOK;
        internal CloseButton btnCancel;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.edtTotal = this.GetControl<NumberEdit>("edtTotal");
            this.edtPreTotal = this.GetControl<NumberEdit>("edtPreTotal");
            this.edtWeiWaiTotal = this.GetControl<NumberEdit>("edtWeiWaiTotal");
            this.edtWeiWaiPreTotal = this.GetControl<NumberEdit>("edtWeiWaiPreTotal");
            this.btnOK = this.GetControl<Button>("btnOK");
            this.btnCancel = this.GetControl<CloseButton>("btnCancel");

            // The explicit cast throws InvalidCastException if the form was given any other action
            // type, so the form and its action must be paired.
            iniArApEditAction CurrentAction = ((iniArApEditAction)(this.Action));
            this.btnOK.Click += new System.EventHandler(CurrentAction.BtnOKClick);
        }
    }
}
