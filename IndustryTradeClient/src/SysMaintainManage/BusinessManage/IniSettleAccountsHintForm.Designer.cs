namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    using Galbenia.Windows.Controls;

    public partial class IniSettleAccountsHintForm : Form
    {
        internal Galbenia.Windows.Controls.HiddenField retValue;
        internal Galbenia.Windows.Controls.Button btnPeriodSet;
        internal Galbenia.Windows.Controls.Button btnOk;
        internal Galbenia.Windows.Controls.CloseButton btnCancel; 
        #region 方法:C# Designer生成的方法
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.retValue = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retValue");
            this.btnPeriodSet = this.GetControl<Galbenia.Windows.Controls.Button>("btnPeriodSet");
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnCancel");
            IniSettleAccountsHintAction action = ((IniSettleAccountsHintAction)(this.Action));
            this.btnPeriodSet.Click += new System.EventHandler(action.BtnPeriodSetClick);
            this.btnOk.Click += new System.EventHandler(action.BtnOkClick);
            this.btnCancel.Click += new System.EventHandler(action.BtnCancel);
        }
        #endregion
    }
}
