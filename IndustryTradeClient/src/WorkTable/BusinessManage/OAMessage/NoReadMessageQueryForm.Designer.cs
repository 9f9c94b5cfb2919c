namespace IndustryTradeClient.WorkTable.BusinessManage.OAMessage
{
    public class NoReadMessageQueryForm : global::Galbenia.Windows.Controls.Form
    {
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            Grasp.IndustryTrade.Controls.CMControls.CMToolButton __cMToolButton1 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton1");
            Grasp.IndustryTrade.Controls.CMControls.CMToolButton __cMToolButton2 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton2");
            Grasp.IndustryTrade.Controls.CMControls.CMToolButton __cMToolButton3 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton3");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            IndustryTradeClient.WorkTable.BusinessManage.OAMessage.NoReadMessageQueryAction action = ((IndustryTradeClient.WorkTable.BusinessManage.OAMessage.NoReadMessageQueryAction)(this.Action));
            __cMToolButton1.Click += new System.EventHandler(action.DoSetReadClick);
            __cMToolButton2.Click += new System.EventHandler(action.SendMessageClick);
            __cMToolButton3.Click += new System.EventHandler(action.DoCloseClick);
            this.grid.RowDoubleClick += new System.EventHandler(action.DoDoubleClick);
            this.grid.BeforeDataBind += new System.EventHandler(action.DoBeforeDataBind);
        }
    }
}
