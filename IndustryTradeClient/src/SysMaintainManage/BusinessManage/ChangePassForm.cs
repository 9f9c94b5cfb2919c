/*
 * Wires a change-password dialog. The old, new and confirm password editors and the OK and Cancel
 * buttons are stored in fields, and the two clicks go to ChangePassAction's BtnOKClick and
 * BtnCancelClick. The form itself reads or checks none of the entered values.
 */
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    using System.Diagnostics;
    using Galbenia.Windows.Controls;


    /// 修改口令
    public class ChangePassForm : Form
    {

        internal PasswordEdit edtOldPassword;
        internal PasswordEdit edtNewPassword;
        internal PasswordEdit edtConNewPassword;
        internal Button btnOK;
        internal Button btnCancel;
        ///   控件初始化方法
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.edtOldPassword = this.GetControl<Galbenia.Windows.Controls.PasswordEdit>("edtOldPassword");
            this.edtNewPassword = this.GetControl<Galbenia.Windows.Controls.PasswordEdit>("edtNewPassword");
            this.edtConNewPassword = this.GetControl<Galbenia.Windows.Controls.PasswordEdit>("edtConNewPassword");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
            // The cast ties this form to ChangePassAction; any other Action type throws
            // InvalidCastException before either handler is attached.
            ChangePassAction action = ((ChangePassAction)(this.Action));
            this.btnOK.Click += new System.EventHandler(action.BtnOKClick);
            this.btnCancel.Click += new System.EventHandler(action.BtnCancelClick);
        }
    }
}
