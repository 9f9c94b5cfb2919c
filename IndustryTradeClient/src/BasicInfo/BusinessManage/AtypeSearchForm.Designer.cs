namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    using System;

    public class AtypeSearchForm : Galbenia.Windows.Controls.Form
    {

        internal Galbenia.Windows.Controls.TextEdit lblName;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal Galbenia.Windows.Controls.CloseButton btnCancel;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {

            this.lblName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("lblName");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnCancel");

            AtypeSearchAction action = ((AtypeSearchAction)(this.Action));
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnOK)).Click += new System.EventHandler(action.DoConfirm);
        }
    }
}
