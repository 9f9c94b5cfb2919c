namespace IndustryTradeClient.WorkTable.BusinessManage.TaskBill
{
    public class AffixNoForm : global::Galbenia.Windows.Controls.Form
    {
        internal global::Galbenia.Windows.Controls.ButtonEdit AffixNo;
        internal global::Galbenia.Windows.Controls.TextEdit Comment;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.AffixNo = this.GetControl<global::Galbenia.Windows.Controls.ButtonEdit>("AffixNo");
            this.Comment = this.GetControl<global::Galbenia.Windows.Controls.TextEdit>("Comment");
            global::Galbenia.Windows.Controls.Button __button1 = this.GetControl<global::Galbenia.Windows.Controls.Button>("__button1");
            global::Galbenia.Windows.Controls.Button __button2 = this.GetControl<global::Galbenia.Windows.Controls.Button>("__button2");
            IndustryTradeClient.WorkTable.BusinessManage.TaskBill.AffixNoAction action = ((IndustryTradeClient.WorkTable.BusinessManage.TaskBill.AffixNoAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            this.AffixNo.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
            __button1.Click += new System.EventHandler(action.DoOk);
            __button2.Click += new System.EventHandler(action.DoCloseClick);
        }
    }
}
