#pragma warning disable 1591

namespace IndustryTradeClient.BasicInfo.BusinessManage {
    
    
    public class PtypePromotionPriceQueryCondForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.DateEdit billBeginDate;
        
        internal Galbenia.Windows.Controls.DateEdit billEndDate;
        
        internal Galbenia.Windows.Controls.DateEdit validBeginDate;
        
        internal Galbenia.Windows.Controls.DateEdit validEndDate;
        
        internal Galbenia.Windows.Controls.Button btnOK;
        
        internal Galbenia.Windows.Controls.CloseButton btnCancel;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.billBeginDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("billBeginDate");
            this.billEndDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("billEndDate");
            this.validBeginDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("validBeginDate");
            this.validEndDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("validEndDate");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnCancel");
            IndustryTradeClient.BasicInfo.BusinessManage.PtypePromotionPriceQueryCondAction temp = ((IndustryTradeClient.BasicInfo.BusinessManage.PtypePromotionPriceQueryCondAction)(this.Action));

            this.billBeginDate.GotFocus += new System.EventHandler(temp.DoGotFocus);

            this.billBeginDate.LostFocus += new System.EventHandler(temp.DoLostFocus);

            this.billEndDate.GotFocus += new System.EventHandler(temp.DoGotFocus);

            this.billEndDate.LostFocus += new System.EventHandler(temp.DoLostFocus);

            this.validBeginDate.GotFocus += new System.EventHandler(temp.DoGotFocus);

            this.validBeginDate.LostFocus += new System.EventHandler(temp.DoLostFocus);

            this.validEndDate.GotFocus += new System.EventHandler(temp.DoGotFocus);

            this.validEndDate.LostFocus += new System.EventHandler(temp.DoLostFocus);

            this.btnOK.Click += new System.EventHandler(temp.DoBtnOkClick);

        }
    }
}

#pragma warning restore 1591
