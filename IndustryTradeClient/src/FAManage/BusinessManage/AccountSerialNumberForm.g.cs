namespace IndustryTradeClient.FAManage.BusinessManage {
    
    
    /// <summary>
    /// AccountSerialNumberForm
    /// </summary>
    public class AccountSerialNumberForm : Galbenia.Windows.Controls.Form {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Galbenia.Windows.Controls.TextEdit edtPeriod;
        internal Galbenia.Windows.Controls.VPanel Check;
        internal Galbenia.Windows.Controls.Button btnHelp;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal Galbenia.Windows.Controls.CloseButton btnCancel1;
        /// <summary>
        /// This method is called after the instance of the form is created.
        /// </summary>
        /// <remarks>
        /// Here, you can initialize controls and establish data bindings. You can also read values from the context and populate controls manually.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.edtPeriod = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtPeriod");
            this.Check = this.GetControl<Galbenia.Windows.Controls.VPanel>("Check");
            this.btnHelp = this.GetControl<Galbenia.Windows.Controls.Button>("btnHelp");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel1 = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnCancel1");
            AccountSerialNumberAction action = ((AccountSerialNumberAction)(this.Action));
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnOK.Click += new System.EventHandler(action.BtnOKClick);
            this.btnCancel1.Click += new System.EventHandler(action.BtnCancelClick);
        }
    }
}
