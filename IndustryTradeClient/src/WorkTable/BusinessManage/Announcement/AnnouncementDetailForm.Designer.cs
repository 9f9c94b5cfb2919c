namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    public class AnnouncementDetailForm : global::Galbenia.Windows.Controls.Form
    {
        internal Grasp.IndustryTrade.Controls.BBS.BBSPanel bbsPanel;
        internal Grasp.IndustryTrade.Controls.BBS.BBSDetail bbs;
        internal global::Galbenia.Windows.Controls.HiddenField id;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.bbsPanel = this.GetControl<Grasp.IndustryTrade.Controls.BBS.BBSPanel>("bbsPanel");
            this.bbs = this.GetControl<Grasp.IndustryTrade.Controls.BBS.BBSDetail>("bbs");
            this.id = this.GetControl<global::Galbenia.Windows.Controls.HiddenField>("id");
            IndustryTradeClient.WorkTable.BusinessManage.Announcement.AnnouncementDetailAction action = ((IndustryTradeClient.WorkTable.BusinessManage.Announcement.AnnouncementDetailAction)(this.Action));
            this.bbsPanel.RefreshClick += new System.EventHandler(action.DoRefreshClick);
        }
    }
}
