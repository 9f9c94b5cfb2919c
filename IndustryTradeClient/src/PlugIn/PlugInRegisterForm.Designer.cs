namespace IndustryTradeClient.PlugIn
{
    public class PlugInRegisterForm : global::Galbenia.Windows.Controls.Form
    {
        internal global::Galbenia.Windows.Controls.TextEdit tePlugInFile;
        internal global::Galbenia.Windows.Controls.Button btnRegister;
        internal global::Galbenia.Windows.Controls.Label lbPlugInErrMsg;
        internal global::Galbenia.Windows.Controls.PageControl pgRegister;
        internal global::Galbenia.Windows.Controls.TabPage tpRegisteredPlugIn;
        internal global::Galbenia.Windows.Controls.XWGrid MainGrid;
        internal global::Galbenia.Windows.Controls.TabPage tpRegisterPlugIn;
        internal global::Galbenia.Windows.Controls.HPanel hpRegister;
        internal global::Galbenia.Windows.Controls.TextEdit tePlugInName;
        internal global::Galbenia.Windows.Controls.Button btnReRegister;
        internal global::Galbenia.Windows.Controls.Button btnDeRegister;
        internal global::Galbenia.Windows.Controls.Button btnClose;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.tePlugInFile = this.GetControl<global::Galbenia.Windows.Controls.TextEdit>("tePlugInFile");
            this.btnRegister = this.GetControl<global::Galbenia.Windows.Controls.Button>("btnRegister");
            this.lbPlugInErrMsg = this.GetControl<global::Galbenia.Windows.Controls.Label>("lbPlugInErrMsg");
            this.pgRegister = this.GetControl<global::Galbenia.Windows.Controls.PageControl>("pgRegister");
            this.tpRegisteredPlugIn = this.GetControl<global::Galbenia.Windows.Controls.TabPage>("tpRegisteredPlugIn");
            this.MainGrid = this.GetControl<global::Galbenia.Windows.Controls.XWGrid>("MainGrid");
            this.tpRegisterPlugIn = this.GetControl<global::Galbenia.Windows.Controls.TabPage>("tpRegisterPlugIn");
            this.hpRegister = this.GetControl<global::Galbenia.Windows.Controls.HPanel>("hpRegister");
            this.tePlugInName = this.GetControl<global::Galbenia.Windows.Controls.TextEdit>("tePlugInName");
            this.btnReRegister = this.GetControl<global::Galbenia.Windows.Controls.Button>("btnReRegister");
            this.btnDeRegister = this.GetControl<global::Galbenia.Windows.Controls.Button>("btnDeRegister");
            this.btnClose = this.GetControl<global::Galbenia.Windows.Controls.Button>("btnClose");
            IndustryTradeClient.PlugIn.PlugInRegisterAction action = ((IndustryTradeClient.PlugIn.PlugInRegisterAction)(this.Action));
            this.btnRegister.Click += new System.EventHandler(action.DobtnRegisterClick);
            this.pgRegister.Selected += new System.EventHandler(action.DoPageSelected);
            this.btnReRegister.Click += new System.EventHandler(action.DobtnReRegisterClick);
            this.btnDeRegister.Click += new System.EventHandler(action.DobtnDeRegisterClick);
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
        }
    }
}
