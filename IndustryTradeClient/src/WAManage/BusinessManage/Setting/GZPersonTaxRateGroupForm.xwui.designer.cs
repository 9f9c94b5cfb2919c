namespace IndustryTradeClient.WAManage.BusinessManage.Setting {
    
    
    public class GZPersonTaxRateGroupEditForm : Galbenia.Windows.Controls.Form {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable txtTitle;
        
        internal Galbenia.Windows.Controls.TextEdit txtFullName;
        
        internal Galbenia.Windows.Controls.Button btnOK;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.txtTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("txtTitle");
            this.txtFullName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtFullName");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            GZPersonTaxRateGroupEditAction action = (GZPersonTaxRateGroupEditAction)this.Action;
            this.btnOK.Click += new System.EventHandler(action.btnOKClick);
        }
    }
}
