/*
 * Attaches AnnouncementTypeListAction to a BBSPanel's high-search, keyword-search and refresh
 * callbacks after fetching the panel and list by name. bbsList is only stored.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement {
    using System;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.BBS;
    using System.Windows;
    using System.Windows.Controls;
    
    
    public class AnnouncementTypeListForm : Form {
        internal BBSPanel announcementPanel;

        internal BBSList bbsList;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.announcementPanel = base.GetControl<BBSPanel>("announcementPanel");
            this.bbsList = base.GetControl<BBSList>("bbsList");
            AnnouncementTypeListAction action = (AnnouncementTypeListAction)(this.Action);
            // These members are assigned and read from outside BBSPanel, so they are
            // delegate-typed members rather than events. Delegate.Combine appends the action's
            // handler instead of replacing what is already there. If the member is null, Combine
            // returns just the new handler. If it already holds one, both run, the existing one
            // first.
            this.announcementPanel.HighSearchClick = ((System.EventHandler)(System.Delegate.Combine(this.announcementPanel.HighSearchClick, new System.EventHandler(action.BtnQueryConditonClick))));
            this.announcementPanel.KeyWordSearchClick = ((System.EventHandler)(System.Delegate.Combine(this.announcementPanel.KeyWordSearchClick, new System.EventHandler(action.DoKeyWordSearchClick))));
            this.announcementPanel.RefreshClick = ((System.EventHandler)(System.Delegate.Combine(this.announcementPanel.RefreshClick, new System.EventHandler(action.DoRefreshClick))));
        }
    }
}
