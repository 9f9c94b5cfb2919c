#pragma warning disable 1591
namespace IndustryTradeClient.SystemInfo.SubPage {
    
    
    /// <summary>
    /// AccountsManageForm
    /// </summary>
    public class AccountsManageForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.Image arrowImage;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            arrowImage = this.GetControl<Galbenia.Windows.Controls.Image>("arrowImage");
            AccountsManageAction action = (AccountsManageAction)this.Action;
        }
    }
}
#pragma warning restore 1591
