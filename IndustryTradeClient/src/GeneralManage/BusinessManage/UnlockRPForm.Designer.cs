#pragma warning disable 1591

namespace IndustryTradeClient.GeneralManage.BusinessManage {
    
    
    /// <summary>
    /// UnlockRPForm
    /// </summary>
    public class UnlockRPForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.Button btnSave;
        
        internal Galbenia.Windows.Controls.CloseButton btnCancel;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            btnSave = this.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            btnCancel = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnCancel");
            UnlockRPAction action = (UnlockRPAction)this.Action;
            this.btnSave.Click += new System.EventHandler(action.BtnUnlockClick);
        }
    }
}
#pragma warning restore 1591
