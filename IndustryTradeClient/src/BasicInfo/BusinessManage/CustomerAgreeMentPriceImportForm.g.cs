#pragma warning disable 1591

namespace IndustryTradeClient.BasicInfo.BusinessManage {
    
    
    public class CustomerAgreeMentPriceImportForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.ButtonEdit edit;
        
        internal Galbenia.Windows.Controls.Label lblHint;
        
        internal Galbenia.Windows.Controls.Button btnOK;
        
        internal Galbenia.Windows.Controls.CloseButton btnCancel;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.edit = this.GetControl<Galbenia.Windows.Controls.ButtonEdit>("edit");
            this.lblHint = this.GetControl<Galbenia.Windows.Controls.Label>("lblHint");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnCancel");
            IndustryTradeClient.BasicInfo.BusinessManage.CustomerAgreeMentPriceImportAction temp = ((IndustryTradeClient.BasicInfo.BusinessManage.CustomerAgreeMentPriceImportAction)(this.Action));

            this.edit.ButtonClick += new System.EventHandler(temp.DoEditOnClick);

            this.btnOK.Click += new System.EventHandler(temp.DoBtnOkClick);

        }
    }
}

#pragma warning restore 1591
