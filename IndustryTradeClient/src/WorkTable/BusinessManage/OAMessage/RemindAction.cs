/*
 * Shows OA reminders. Selecting an entry in the list box asks the server for its details and fills
 * the subject, type, author, next-time and content fields. The stop button is shown only when the
 * returned iscall value is 1. Stopping sends the selected entry's id to the server; on success it
 * clears the next time, hides the button and confirms to the user.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using IndustryTradeServer.WorkTable.BusinessManage.OAMessage;
using IndustryTradeServer.WorkTable.BusinessManage.OAMessage.Proxy;
using Carpa.Net;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.WorkTable.BusinessManage.OAMessage
{
    /// <summary>
    /// OA提醒
    /// </summary>
    public class RemindAction : PageAction<RemindForm, RemindServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 获取提醒内容
        /// </summary>
        internal void lstClick(object sender, EventArgs e)
        {
            // With no selection the handler returns at once. Each list item's Data is passed to
            // the service unchanged as the query.
            if (Form.lbAbsType.SelectedIndex < 0)
                return;
            HashObject para = Form.lbAbsType.Items[Form.lbAbsType.SelectedIndex].Data as HashObject;
            Service.GetDataSource(para, delegate(IHashObject result)
            {
                // Any missing field falls back to an empty string. Subject and author are also
                // copied into the hints.
                Form.lblSubject.Text = result.GetValue<string>("subject", "");
                Form.lblSubject.Hint = result.GetValue<string>("subject", "");
                Form.lblType.Text = result.GetValue<string>("type", "");
                Form.lblAuthor.Text = result.GetValue<string>("fullname", "");
                Form.lblAuthor.Hint = result.GetValue<string>("fullname", "");
                Form.lblNextTime.Text = result.GetValue<string>("nextdate", "");
                Form.txlContent.Text = result.GetValue<string>("summary", "");
                // A missing iscall is read as 0, which hides the stop button.
                Form.stop.IsVisible = (result.GetValue<int>("iscall", 0) == 1);
            });
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        internal void DoStopCallClick(object sender, EventArgs e)
        {
            if (Form.lbAbsType.SelectedIndex < 0)
                return;
            HashObject para = Form.lbAbsType.Items[Form.lbAbsType.SelectedIndex].Data as HashObject;
            // The id defaults to 0 when the item's data lacks one.
            Service.StopTimingCall(para.GetValue<int>("id", 0), delegate()
            {
                Form.lblNextTime.Text = "";
                Form.stop.IsVisible = false;
                MessageBox.Show("定时提醒终止成功，以后将不再显示该条提醒。");
            });
        }

        public RemindAction(RemindForm form)
            : base(form)
        {
        }

        public RemindAction()
        {
        }

        protected override RemindForm CreateForm()
        {
            return GamlReader.LoadForm<RemindForm>("WorkTable/BusinessManage/OAMessage/Remind.gaml");
        }
    }
}
