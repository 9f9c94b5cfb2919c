/*
 * Wires a lock-screen password dialog: three password editors and the clear, OK and cancel buttons
 * are stored in fields. Clear and OK clicks go to LockScreenConfigAction's btnClearClick and
 * BtnOKClick. btnCancel is a CloseButton and gets no handler here.
 */
namespace IndustryTradeClient.SystemInfo
{
    using System.Diagnostics;
    using Galbenia.Windows.Controls;


    /// 锁屏口令修改
    public class LockScreenConfigForm : Form
    {

        internal PasswordEdit edtOldPassword;
        internal PasswordEdit edtNewPassword;
        internal PasswordEdit edtConNewPassword;
        internal Button btnClear;
        internal Button btnOK;
        internal CloseButton btnCancel;
        ///   控件初始化方法
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.edtOldPassword = this.GetControl<Galbenia.Windows.Controls.PasswordEdit>("edtOldPassword");
            this.edtNewPassword = this.GetControl<Galbenia.Windows.Controls.PasswordEdit>("edtNewPassword");
            this.edtConNewPassword = this.GetControl<Galbenia.Windows.Controls.PasswordEdit>("edtConNewPassword");
            this.btnClear = this.GetControl<Galbenia.Windows.Controls.Button>("btnClear");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnCancel");
            // This cast throws InvalidCastException unless the form's Action is a
            // LockScreenConfigAction. The fields must already be set, because the subscriptions
            // dereference them.
            LockScreenConfigAction action = ((LockScreenConfigAction)(this.Action));
            this.btnClear.Click += new System.EventHandler(action.btnClearClick);
            this.btnOK.Click += new System.EventHandler(action.BtnOKClick);
        }
    }
}
