namespace IndustryTradeClient.FAManage.BusinessManage {
    
    
    /// <summary>
    /// RecordationAccountForm
    /// </summary>
    public class RecordationAccountForm : Galbenia.Windows.Controls.Form {
        internal Galbenia.Windows.Controls.Image imgLeft;
        internal Galbenia.Windows.Controls.VPanel pnl0;
        internal Galbenia.Windows.Controls.Label lblRecord;
        internal Galbenia.Windows.Controls.VPanel pnl1;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grdMain;
        internal Galbenia.Windows.Controls.VPanel pnl2;
        internal Galbenia.Windows.Controls.DateEdit edtBeginDate;
        internal Galbenia.Windows.Controls.DateEdit edtEndDate;
        internal Galbenia.Windows.Controls.DropDownEdit cmbVoucherType;
        internal Galbenia.Windows.Controls.NumberEdit edtBeginNo;
        internal Galbenia.Windows.Controls.NumberEdit edtEndNo;
        internal Galbenia.Windows.Controls.Label lblVoucherTypeInfo;
        internal Galbenia.Windows.Controls.VPanel pnl3;
        internal Galbenia.Windows.Controls.Label lblTotalNum;
        internal Galbenia.Windows.Controls.Label lblSuccessNum;
        internal Galbenia.Windows.Controls.Button btnCallVoucher;
        internal Galbenia.Windows.Controls.Button btnPreStep;
        internal Galbenia.Windows.Controls.Button btnNextStep;
        internal Galbenia.Windows.Controls.Button btnOK;
        /// <summary>
        /// This method is called after the instance of the form is created.
        /// </summary>
        /// <remarks>
        /// Here, you can initialize controls and establish data bindings. You can also read values from the context and populate controls manually.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.imgLeft = this.GetControl<Galbenia.Windows.Controls.Image>("imgLeft");
            this.pnl0 = this.GetControl<Galbenia.Windows.Controls.VPanel>("pnl0");
            this.lblRecord = this.GetControl<Galbenia.Windows.Controls.Label>("lblRecord");
            this.pnl1 = this.GetControl<Galbenia.Windows.Controls.VPanel>("pnl1");
            this.grdMain = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grdMain");
            this.pnl2 = this.GetControl<Galbenia.Windows.Controls.VPanel>("pnl2");
            this.edtBeginDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBeginDate");
            this.edtEndDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtEndDate");
            this.cmbVoucherType = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbVoucherType");
            this.edtBeginNo = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtBeginNo");
            this.edtEndNo = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtEndNo");
            this.lblVoucherTypeInfo = this.GetControl<Galbenia.Windows.Controls.Label>("lblVoucherTypeInfo");
            this.pnl3 = this.GetControl<Galbenia.Windows.Controls.VPanel>("pnl3");
            this.lblTotalNum = this.GetControl<Galbenia.Windows.Controls.Label>("lblTotalNum");
            this.lblSuccessNum = this.GetControl<Galbenia.Windows.Controls.Label>("lblSuccessNum");
            this.btnCallVoucher = this.GetControl<Galbenia.Windows.Controls.Button>("btnCallVoucher");
            this.btnPreStep = this.GetControl<Galbenia.Windows.Controls.Button>("btnPreStep");
            this.btnNextStep = this.GetControl<Galbenia.Windows.Controls.Button>("btnNextStep");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            RecordationAccountAction action = ((RecordationAccountAction)(this.Action));
            this.edtBeginNo.Change += new System.EventHandler(action.BeginNo_Change);
            this.edtEndNo.Change += new System.EventHandler(action.EndNo_Change);
        }
    }
}
