namespace IndustryTradeClient.SystemInfo
{
    public class FeedbackSettingForm : global::Galbenia.Windows.Controls.Form
    {
        internal global::Galbenia.Windows.Controls.TextEdit edtUserName;
        internal global::Galbenia.Windows.Controls.PasswordEdit edtPassWord;
        internal global::Galbenia.Windows.Controls.Button btnOK;
        internal global::Galbenia.Windows.Controls.Button btnCancel;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.edtUserName = this.GetControl<global::Galbenia.Windows.Controls.TextEdit>("edtUserName");
            this.edtPassWord = this.GetControl<global::Galbenia.Windows.Controls.PasswordEdit>("edtPassWord");
            this.btnOK = this.GetControl<global::Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = this.GetControl<global::Galbenia.Windows.Controls.Button>("btnCancel");
            IndustryTradeClient.SystemInfo.FeedbackSettingAction action = ((IndustryTradeClient.SystemInfo.FeedbackSettingAction)(this.Action));
            this.btnOK.Click += new System.EventHandler(action.BtnOKClick);
            this.btnCancel.Click += new System.EventHandler(action.BtnCancelClick);
        }
    }
}
