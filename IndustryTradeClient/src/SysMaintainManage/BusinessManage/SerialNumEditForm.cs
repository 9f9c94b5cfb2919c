/*
 * Resolves the code and name edits and the two buttons. It then routes OK to btnOKClick and Cancel
 * to DoCloseCheck on the form's SerialNumEditAction.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 单据单号窗体：控件及事件与 SerialNumEditForm.xaml 一致
    /// </summary>
    public class SerialNumEditForm : Form
    {
        internal TextEdit edtCode;
        internal TextEdit edtName;
        internal Button btnOK;
        internal Button btnCancel;

        protected override void InitializeAction()
        {
            edtCode = GetControl<TextEdit>("edtCode");
            edtName = GetControl<TextEdit>("edtName");
            btnOK = GetControl<Button>("btnOK");
            btnCancel = GetControl<Button>("btnCancel");

            SerialNumEditAction action = (SerialNumEditAction)Action;
            btnOK.Click += action.btnOKClick;
            // Cancel does not close the form here; its Click goes to the action's DoCloseCheck.
            btnCancel.Click += action.DoCloseCheck;
        }
    }
}
