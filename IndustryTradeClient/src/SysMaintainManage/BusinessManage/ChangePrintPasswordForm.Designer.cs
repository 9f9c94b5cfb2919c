using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class ChangePrintPasswordForm : Form
    {
        internal PasswordEdit edtOldPassword;
        internal PasswordEdit edtNewPassword;
        internal PasswordEdit edtConNewPassword;
        internal Button btnOK;
        internal CloseButton btnCancel;

        protected override void InitializeAction()
        {
            edtOldPassword = GetControl<PasswordEdit>("edtOldPassword");
            edtNewPassword = GetControl<PasswordEdit>("edtNewPassword");
            edtConNewPassword = GetControl<PasswordEdit>("edtConNewPassword");
            btnOK = GetControl<Button>("btnOK");
            btnCancel = GetControl<CloseButton>("btnCancel");

            ChangePrintPasswordAction action = (ChangePrintPasswordAction)Action;
            btnOK.Click += new System.EventHandler(action.BtnOKClick);
        }
    }
}
