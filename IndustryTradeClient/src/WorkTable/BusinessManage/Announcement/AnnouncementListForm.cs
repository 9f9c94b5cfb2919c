/*
 * Wires the announcement list form to its action. InitializeAction fetches the BBSPanel by name,
 * casts the form's action to AnnouncementListAction, and attaches four of the action's handlers to
 * the panel's high search, keyword search, refresh and auto-run callbacks.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.BBS;
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    public class AnnouncementListForm : Form
    {
        internal BBSPanel announcementPanel;

        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            // The panel must be assigned before the subscriptions below, which dereference it.
            this.announcementPanel = base.GetControl<BBSPanel>("announcementPanel");
            AnnouncementListAction action = (AnnouncementListAction) base.Action;
            // Delegate.Combine appends to any handler already stored in the panel property instead
            // of replacing it. The cast throws if the form's action is a different type.
            this.announcementPanel.HighSearchClick = (EventHandler) Delegate.Combine(this.announcementPanel.HighSearchClick, new EventHandler(action.BtnQueryConditonClick));
            this.announcementPanel.KeyWordSearchClick = (EventHandler) Delegate.Combine(this.announcementPanel.KeyWordSearchClick, new EventHandler(action.DoKeyWordSearchClick));
            this.announcementPanel.RefreshClick = (EventHandler) Delegate.Combine(this.announcementPanel.RefreshClick, new EventHandler(action.DoRefreshClick));
            this.announcementPanel.AutoRunClick = (EventHandler) Delegate.Combine(this.announcementPanel.AutoRunClick, new EventHandler(action.DoAutoRunClick));
        }
    }
}
