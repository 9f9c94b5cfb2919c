/*
 * Backs an announcement reply dialog: InitializeAction resolves a hidden field named aid, a
 * rich-text editor and two buttons, then sends OK to the AnnouncementReplyAction's btnSubmitClick
 * and Cancel to its btnCancelClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IndustryTradeClient.WorkTable.BusinessManage.Announcement;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.RichEditor;
using ClientCommonLibrary;
using System.Linq.Expressions;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    public class AnnouncementReplyForm : Form
    {
        internal HiddenField aid;
        internal Grasp.IndustryTrade.Controls.RichEditor.Editor content;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal Galbenia.Windows.Controls.Button btnCancel;
        protected override void InitializeAction()
        {
            aid = this.GetControl<HiddenField>("aid");
            content = this.GetControl<Grasp.IndustryTrade.Controls.RichEditor.Editor>("content");
            btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            btnCancel = this.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
            var action = (AnnouncementReplyAction) this.Action;
	        // Both buttons are wired after the cast, so an Action of another type fails before any
	        // click handler is attached.
	        this.btnOK.Click+= action.btnSubmitClick;this.btnCancel.Click+= action.btnCancelClick;
}
        public AnnouncementReplyForm()
        {
        }
    }
}
