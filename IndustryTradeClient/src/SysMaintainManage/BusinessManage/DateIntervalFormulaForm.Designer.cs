namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    using Galbenia.Windows.Controls;
    
    public partial class DateIntervalFormulaForm : Form
    {       
        internal Galbenia.Windows.Controls.Label label1;
        
        internal Galbenia.Windows.Controls.CheckBox cbFreeDom11;
        
        internal Galbenia.Windows.Controls.CheckBox cbFreeDom12;
        
        internal Galbenia.Windows.Controls.CheckBox cbFreeDom13;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.label1 = this.GetControl<Galbenia.Windows.Controls.Label>("label1");
            this.cbFreeDom11 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cbFreeDom11");
            this.cbFreeDom12 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cbFreeDom12");
            this.cbFreeDom13 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cbFreeDom13");

            Galbenia.Windows.Controls.Button __button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            Galbenia.Windows.Controls.Button __button2 = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
            Galbenia.Windows.Controls.Button __button3 = this.GetControl<Galbenia.Windows.Controls.Button>("__button3");
            Galbenia.Windows.Controls.Button __button4 = this.GetControl<Galbenia.Windows.Controls.Button>("__button4");
            DateIntervalFormulaAction action =((DateIntervalFormulaAction)(this.Action));
            __button1.Click += new System.EventHandler(action.DoOtherVchtypeClick);
            __button2.Click += new System.EventHandler(action.DoAllVchtypeClick);
            __button3.Click += new System.EventHandler(action.DoSaveClick);
            __button4.Click += new System.EventHandler(action.DoCloseClick);
        }
    }
}
