/*
 * Lets the user build a recipient list from operators grouped on the server, then send one message
 * to that list. The class keeps no recipient list of its own; the recipient box holds it.
 * ReceiverList copies the box's item data into a new list, each change edits that copy and binds
 * it back, so the order and content are always those shown. Service calls answer through
 * callbacks, so the lists fill in after each call returns.
 */
using System;
using System.Collections;
using System.Windows.Input;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonServer.OAMessage.Proxy;

namespace CommonClient.OAMessage
{
    /// <summary>
    /// 发送站内消息：按分组列出操作员，选入收件人后发送。
    /// 页面参数：Receiver（收件人，如 'A','B'）、Content（转发的内容）、VchCode、VchType（消息关联的单据）、
    /// SendClose（发送后关闭窗体）。
    /// </summary>
    public class SendMessageAction : PageAction<SendMessageForm, SendMessageServiceProxy>
    {
        public SendMessageAction(SendMessageForm form)
            : base(form)
        {
        }

        public SendMessageAction()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            // The operator name comes from the server context and the group list from its
            // "AllGroup" entry; if that entry is not an IList, the as cast leaves the source null.
            Form.CurrentUserName.Value = ServerContext["CurrentUserName"];
            Form.memberList.DataTextField = "fullname";
            Form.mReceiver.DataTextField = "fullname";
            Form.selectGroup.DataTextField = "groupname";
            Form.selectGroup.DataValueField = "id";
            Form.selectGroup.DataSource = ServerContext["AllGroup"] as IList;
            // Forwarded text fills the editor; without a Content parameter the editor starts
            // empty.
            Form.inputEdit.Text = PageParams.GetValue<string>("Content", "");
        }

        internal void DoLoaded(object sender, EventArgs e)
        {
            // 传入的收件人（带引号、逗号分隔的姓名）先列入收件人
            string receiver = PageParams.GetValue<string>("Receiver", "");
            // An empty Receiver parameter skips the server lookup entirely.
            if (receiver != "")
                Service.GetReceiverList(receiver, delegate(IList list)
                {
                    // Each name goes through AddReceiver, so a name given twice is listed only
                    // once.
                    foreach (IHashObject item in list)
                        AddReceiver(item);
                });
            // 缺省选中第一个分组（全部操作员），分组改变时列出其成员
            if (Form.selectGroup.ItemCount > 0)
                Form.selectGroup.SelectedIndex = 0;
        }

        internal void DoDropQuery(object sender, EventArgs e)
        {
            QueryMember();
        }

        internal void DoGroupKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                QueryMember();
        }

        internal void DoQuery(object sender, EventArgs e)
        {
            QueryMember();
        }

        private void QueryMember()
        {
            // With no group selected there is nothing to query; the value is the group's id (its
            // DataValueField), passed as text.
            if (Form.selectGroup.Value == null)
                return;
            Service.GetMemberList(Form.selectGroup.Value.ToString(), delegate(IList list)
            {
                // Each answer replaces the member list rather than adding to it.
                Form.memberList.DataSource = list;
            });
        }

        private void AddReceiver(IHashObject member)
        {
            IList receivers = ReceiverList();
            foreach (IHashObject item in receivers)
            {
                // Duplicates are matched on fullname alone, so two operators with the same full
                // name cannot both be listed.
                if (string.Equals(item.GetValue<string>("fullname"), member.GetValue<string>("fullname")))
                    return;
            }
            receivers.Add(member);
            Form.mReceiver.DataSource = receivers;
        }

        private IList ReceiverList()
        {
            // The copy is new on each call; changing it leaves the box unchanged until it is bound
            // as the DataSource.
            IList receivers = new System.Collections.ArrayList();
            foreach (ListItem item in Form.mReceiver.Items)
                receivers.Add(item.Data);
            return receivers;
        }

        internal void DoAddClick(object sender, EventArgs e)
        {
            IHashObject member = Form.memberList.SelectedItem as IHashObject;
            if (member != null)
                AddReceiver(member);
        }

        internal void DoAddAllClick(object sender, EventArgs e)
        {
            foreach (ListItem item in Form.memberList.Items)
                AddReceiver((IHashObject)item.Data);
        }

        internal void DoDelClick(object sender, EventArgs e)
        {
            int index = Form.mReceiver.SelectedIndex;
            if (index < 0)
                return;
            IList receivers = ReceiverList();
            // The box's selected index matches the copy's position because ReceiverList keeps the
            // item order: deleting the second of A, B, C leaves A, C.
            receivers.RemoveAt(index);
            Form.mReceiver.DataSource = receivers;
        }

        internal void DoDelAllClick(object sender, EventArgs e)
        {
            Form.mReceiver.DataSource = new System.Collections.ArrayList();
        }

        internal void DoSendMessageClick(object sender, EventArgs e)
        {
            IList receivers = ReceiverList();
            UIUtils.CheckError(receivers.Count == 0, "请选择收件人。");
            // Text of only spaces counts as empty because the check trims it, but the untrimmed
            // text is what is sent.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.inputEdit.Text.Trim()), "请输入消息内容。");
            // VchCode and VchType are 0 when the page was opened without a linked bill.
            Service.SendMessage(receivers, Form.inputEdit.Text, PageParams.GetValue<int>("VchCode", 0),
                PageParams.GetValue<int>("VchType", 0), null, delegate
                {
                    // SendClose chooses between closing the form and clearing the editor for
                    // another message.
                    if (PageParams.GetValue<bool>("SendClose", false))
                        Form.Close();
                    else
                        Form.inputEdit.Text = "";
                });
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        internal void DoCloseing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
