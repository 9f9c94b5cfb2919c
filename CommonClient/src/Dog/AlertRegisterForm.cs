namespace CommonClient.Dog
{
    using System;
    using System.Diagnostics;
#if SILVERLIGHT
    using System.Windows.Controls;
#endif
    
    public class AlertRegisterForm : Galbenia.Windows.Controls.Form
    {
        
        internal Galbenia.Windows.Controls.MemoEdit regText;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.regText = base.GetControl<Galbenia.Windows.Controls.MemoEdit>("regText");
            Galbenia.Windows.Controls.Button btnContinue = base.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            Galbenia.Windows.Controls.Button btnClose = base.GetControl<Galbenia.Windows.Controls.Button>("__button2");
            Galbenia.Windows.Controls.Button btnRegister = base.GetControl<Galbenia.Windows.Controls.Button>("__button3");
            AlertRegisterAction a = ((AlertRegisterAction)(this.Action));
            btnContinue.Click += new System.EventHandler(a.DoContinueClick);
            btnClose.Click += new System.EventHandler(a.DoCloseClick);
            btnRegister.Click += new System.EventHandler(a.DoRegisterClick);
        }
    }
}
